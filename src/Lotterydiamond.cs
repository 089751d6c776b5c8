/*
 * Runs a lottery panel where the player pays 20000 gold or 50 diamonds for a draw of five items,
 * rolled from drop tables for the level stored under the OpenLevelId preference. initInfo hides
 * the result layer and starts initLotteryInfo, which loads the tables, lays out showcase items
 * and, on a first visit, adds a guide arrow and a highlighted button. A paid click starts
 * lotteryTimes, which rolls the item ids and animates the box, light and items. It then hands off
 * to showLotteryTenText, which shows floating texts, puts items worth no more than the worn piece
 * of their slot into the backpack and offers the rest in a reward tip. The flags showResult and
 * canLotteryAngin gate repeat draws and closing while a reveal runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// State shared by the coroutines: lottery_type picks the table (0 gold, 1 diamond); showResult is
/// true from a draw's first frame until its result layer is closed; canLotteryAngin turns true when
/// a reveal finishes or a purchase prompt opens. Repeat needs canLotteryAngin, and close and back
/// need it while showResult is true.
/// </summary>
public class Lotterydiamond : MonoBehaviour
{
		//钻石抽奖数据
		LotteryInfo goldLottery;
		/// <summary>
		/// Loaded with type 2; its DropId table fills every slot but the last, and its SpcailId
		/// table fills the last one.
		/// </summary>
		LotteryInfo diamondLottery;
		//抽奖物品显示
		/* 物品加背景图片 */
		public GameObject showLotteryPart;
		//获得物品的描述
		string[] descTexts=new string[5];
	private   string showDesc;
		/*弹出的物品 */
		GameObject[] itemObjs;
		//抽奖次数
		int times=5;
		//抽取类型
		int lottery_type;
		//显示抽一次结果
		bool showResult=false;
		//新手引导箭头
		GameObject arrow;
		GameObject btn_light;
		//地图管理类
		MapManager mapManager;
		//抽奖显示的物品
		PropInfo[] lotteryProps;
		//显示多余装备
		int[] wearWorths=new int[6];
		//可以进行第二次抽奖
		bool canLotteryAngin=false;
		//20000金币图片
		public Text goldNum;
		//50钻石图片图片
		public Text diamondNum;
		/* 再次抽奖图片 */
		public Image againIcon;
		/* 再次抽奖数量 */
		public Text againNum;
		//展示背包装备的位置
		public GameObject showProplayer;
		//打开奖励箱
		GameObject openBox;
		//打开光芒
		GameObject openLight;
		/* 钻石抽一次的物品信息 */
		DropPropInfo diamondDropInfos;
		/* 金币抽一次的物品信息 */
		DropPropInfo goldDropInfos;
		/* 抽到纯一次的特殊物品 */
		DropPropInfo spcailDrops;
		/* 抽到的多余装备 */
		List<PropInfo>  showProps;
		/* 初始化物品信息 */

		public void initInfo(MapManager mapManager){

				/* 进行抽奖界面时不能网上滑动 */
				MapManager.canTouch = false;
				/* 保存上下文 */
				this.mapManager = mapManager;
				/*首先需要将界面隐藏隐藏 */
				showLotteryPart.GetComponent<RectTransform>().localScale = Vector3.zero;
				/* 初始化关卡开放的抽奖信息 */
				StartCoroutine (initLotteryInfo ());
		}
		/* 再次抽奖信息 */
		private void initAgainInfo(){
				// Because lottery_type is 0 for gold and 1 for diamonds, the repeat button shows
				// the price of the draw just made.
				if (lottery_type > 0) {
						/* 抽一次的钻石信息 */
						againNum.text="50";
						againIcon.sprite=Resources.Load<SpriteRenderer>("Prefab/IconPrefab/diamond_icon").sprite;
				} else {
						/* 抽一次的金币信息 */
						againNum.text="20000";
						againIcon.sprite=Resources.Load<SpriteRenderer>("Prefab/IconPrefab/gold_icon").sprite;

				}
		}
		/* 读取抽奖信息 */
		private void readLotteryInfo(){
				/* 读取钻石信息 */
				diamondLottery = ReadConfigureInfo.ReadLotteryInfo (PlayerPrefs.GetInt ("OpenLevelId"), 2);
				 diamondDropInfos=ReadConfigureInfo.ReadDropInfo (diamondLottery.DropId);
				 spcailDrops=ReadConfigureInfo.ReadDropInfo (diamondLottery.SpcailId);
				/* 读取金币信息 */
				goldLottery = ReadConfigureInfo.ReadLotteryInfo (PlayerPrefs.GetInt ("OpenLevelId"), 1);
						goldDropInfos=ReadConfigureInfo.ReadDropInfo (goldLottery.DropId);

		}
		/*初始化加载数据*/
		IEnumerator initLotteryInfo(){
				// Each yield return 0 waits one frame; readLotteryInfo must run before the
				// showcase loop, which reads goldLottery.ShowIds.
				yield return 0;
				readLotteryInfo ();
				/*20000金币图片 */
				this.goldNum.text="20000";
				this.diamondNum.text="50";

				yield return 0;
				Debug.Log ("initLotteryInfo");
						Singleton<MapPrefabPoolManager>.Instance.addPool ("LotteryItem");
						/* 初始化物品信息 */
						for (int i=0; i < goldLottery.ShowIds.Length; i++) {
								/*创建物品 */
								GameObject itemObj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("LotteryItem").gameObject;
								// Showcase items come only from the gold table's ShowIds and step
								// 110 units right from x = -268 at y = -254, so the first sits at
								// -268 and the fourth at 62.
								itemObj.transform.parent = showProplayer.transform;
								itemObj.GetComponent<RectTransform>().localScale = new Vector3 (1, 1, 1);
								/*设置位置 */
								itemObj.GetComponent<RectTransform>().localPosition= new Vector3 (-268 + i * 110, -254, 0);
								itemObj.GetComponent<LotteryItem> ().initInfo (ReadConfigureInfo.getPropInfo (goldLottery.ShowIds [i]), 1);
						}
						/* 判断是否第一次进入，如果是第一次进入就加入新手引导 */
						if (!PlayerPrefs.HasKey ("FirstOpenLottery")) {
								// The key is written as 1 here and moved to 2 by the first paid
								// draw. The guide therefore appears only on the visit that finds
								// no key, even if that visit makes no draw.
								yield return 0;
								mapManager.buttonManager.initInfo (mapManager);
								PlayerPrefs.SetInt ("FirstOpenLottery", 1);
								/*需要加入指引*/
								Singleton<MapPrefabPoolManager>.Instance.addPool ("guide_arrow");
								arrow = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("guide_arrow").gameObject;
								arrow.transform.parent = this.transform;
								arrow.GetComponent<RectTransform>().localScale = new Vector3 (1, 1, 1);
								arrow.GetComponent<RectTransform>().localPosition = new Vector3 (-218, 254, 0);
								/* 显示按钮 */
								btn_light = Instantiate(Resources.Load<GameObject>("Prefab/Pool/guide_button"), Vector3.zero, Quaternion.identity) as GameObject;
								btn_light.transform.parent = goldNum.transform.parent;
								btn_light.GetComponent<RectTransform>().localScale = new Vector3 (1, 1, 1);
								btn_light.GetComponent<RectTransform>().localPosition = new Vector3 (0, -117, 0);
						}
				
		}

		/* 20000金币抽奖 */
		public  void goldLotteryClick(){
				// A balance of exactly 20000 pays for the draw.
				if (AngleInfo.Angle.Gold >=20000) {
						AngleInfo.Angle.Gold-=20000;
					/* 抽取类型 */
					lottery_type=0;
						MapTopInfo.updateInfo=true;
						// Cost and lottery_type are settled before the coroutine starts, because
						// lotteryTimes reads lottery_type in its first frame to pick the table.
						StartCoroutine (lotteryTimes ());
				} else {
						/* 金币购买 */
						GoldPay ();
					/* 设置抽奖标记能抽奖 */
						canLotteryAngin=true;
				}
		}
		/* 50钻石抽奖 */
		public void diamondLotteryClick(){
				// Exactly 50 diamonds pay for the draw.
				if (AngleInfo.Angle.Diamonds >=50) {
						AngleInfo.Angle.Diamonds-=50;
					/* 抽取类型 */
					lottery_type=1;
						MapTopInfo.updateInfo=true;

						StartCoroutine (lotteryTimes ());

				} else {
						/* 钻石购买 */
						DimaondPay ();
					/* 设置抽奖标记能抽奖 */
						canLotteryAngin=true;
				}

		}
		/*再抽奖一次显示物品 */
		public void lotteryAnginTenClick(){
				// Clearing the flag at once makes a second tap return here until the new reveal or
				// a purchase prompt sets it again.
				if (!canLotteryAngin) {return;}

				canLotteryAngin = false;
				/*销毁出现的物品 */
				for (int i =0; i < itemObjs.Length; i++) {
						Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (itemObjs [i].transform);
				}
				// Emptied, so a close or a repeat after a purchase prompt despawns them no second time.
				itemObjs = new GameObject[0];
				/* 再次抽奖判断类型 */
				if (lottery_type > 0) {
						// Repeats the currency of the last draw, so the balance check runs again
						// and a short balance opens the purchase prompt instead.
						diamondLotteryClick ();
				} else {
						goldLotteryClick ();
				}
		

		}
		/*显示抽取获得的物品飘字 */
		IEnumerator showLotteryTenText(){
			// The count is fixed at 5, matching the length of descTexts and the value of times,
			// which therefore must not exceed 5. At 0.3 s apart, the texts take 1.5 s.
			for(int i=0;i<5;i++){
				/* 生成获得物品的飘字 */
				GameObject desc =Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("GetDropDesc").gameObject;
				desc.transform.parent = gameObject.transform;
				desc.GetComponent<RectTransform>().localScale = new Vector3 (1, 1, 1);
				desc.GetComponent<RectTransform>().localPosition = new Vector3 (0, 0, 0);
				 desc.GetComponent<GetDropDesc> ().initInfo (descTexts[i]);
				yield return new WaitForSeconds (0.3f);
			}
		
				yield return new WaitForSeconds (0.5f);
				/* 显示多余的道具 */
				/* 显示多余装备 */
				wearWorths = new int[7];
				// Rebuilt with seven zeros on every reveal, so worths from an earlier draw or an
				// empty slot never carry over; an empty slot compares as 0.
				this.showProps = new List<PropInfo> ();
				// Worn items with DecorationID 7 (the wing) are skipped, so a drawn wing compares
				// with 0 and is offered; IDs 1 to 7 index wearWorths.
				for (int i=0; i < GamePropManager.Instance.WearDecorationIds.Length; i++) {
						PropInfo wearOne = ReadConfigureInfo.getPropInfo (GamePropManager.Instance.WearDecorationIds [i]);
						if (wearOne.DecorationID != 7) {
							/*判断额外装备 */
							wearWorths [wearOne.DecorationID - 1] = wearOne.Worth;
						}
				}
				/* 道具显示 */
				for (int i=0; i < lotteryProps.Length; i++) {
					/*额外装备显示 */
				if (lotteryProps [i].Worth <= wearWorths [lotteryProps [i].DecorationID - 1]) {
							// An item worth 300 against a worn 500 goes to the backpack, and so
							// does one of equal worth; one worth 600 is listed in showProps
							// instead.
							GamePropManager.Instance.addBackPackId (lotteryProps [i], 1);
					}else{
						/* 添加到dialog显示 */
						showProps.Add (lotteryProps [i]);
					}	
				}
			/*弹出多余装备提示 */
			if(showProps.Count>0){
				// The tip appears only when some drawn item beats the worn gear; the flag is set
				// again only after this point, once every item is stored or listed.
				Singleton<MapPrefabPoolManager>.Instance.addPool ("RewardTipManager");
				GameObject tip = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("RewardTipManager").gameObject;
				tip.transform.parent = gameObject.transform;
				tip.GetComponent<RectTransform>().localPosition = Vector3.zero;
				tip.GetComponent<RectTransform>().localScale = new Vector3 (1, 1, 1);
				tip.GetComponent<RewardTipManager> ().initInfo (showProps.ToArray ());
			}
			/*设置抽奖标记位可以抽奖 */
				canLotteryAngin = true;

		}
		/* 抽奖物品方法 */
		IEnumerator lotteryTimes(){
			/*关闭指引 */
				if (PlayerPrefs.GetInt ("FirstOpenLottery").Equals (1)) {
						// arrow and btn_light can be null here: the key may already be 1 from an
						// earlier visit that made no draw, in which case this panel never spawned
						// them.
						PlayerPrefs.SetInt ("FirstOpenLottery", 2);
						if (arrow != null) {
								Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (arrow.transform);
						}
						if (btn_light != null) {
								btn_light.SetActive (false);
						}
				}
				/*回收奖励盒子 */
		if(openBox!=null)
			{Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (openBox.transform);}
		/*回收奖励光芒 */
		if(openLight!=null)
			{Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (openLight.transform);}
			/*抽奖的物品Id标识 */
				int[] propIds=new int[times];
				/* 随机值 */
				int rom=Random.Range(0,10000);
				/* 随机累加值 */
				int num=0;
				/*抽取次数 */
				if (lottery_type > 0) {
						/* 钻石抽奖，最后一个为特殊物品 */
						for (int i=0; i < times-1; i++) {
								/* 多个掉落 */
								for(int j=0;j<diamondDropInfos.MutexPorps.Count;j++)
								{
									/* 当前关卡物品独占掉落信息 */
										rom=Random.Range(0,10000);
										// Each mutex group gets a fresh roll in 0 to 9999, and its
										// DropProbability values are summed until the roll falls
										// below the running total. With weights 3000 and 5000, a
										// roll of 4200 passes 3000 and lands under 8000, picking
										// the second item; a roll of 9000 misses and the next
										// group is tried.
										num=0;
										for(int k=0;k<diamondDropInfos.MutexPorps[j].Length;k++)
										{
												num+=diamondDropInfos.MutexPorps[j][k].DropProbability;
												if(rom<num)
												{
														num=0;
														propIds[i]=diamondDropInfos.MutexPorps[j][k].Id;
														break;
												}
										}                                         
										// A hit resets num to 0, so this ends the search after the
										// first item. An empty group, or one whose weights sum to
										// 0, also leaves num at 0 and ends it with no item. If
										// every group misses, propIds[i] stays 0.
										if(num.Equals(0)){break;}
									
								}
								
						}
						/* 特殊 */

						for(int j=0;j<spcailDrops.MutexPorps.Count;j++)
						{
								/* 当前关卡物品独占掉落信息 */
								rom=Random.Range(0,10000);
								num=0;
								// The special slot instead stops at the first group that set a
								// positive id, so here a group with zero total weight moves on to
								// the next one.
								for(int k=0;k<spcailDrops.MutexPorps[j].Length;k++)
								{
										num+=spcailDrops.MutexPorps[j][k].DropProbability;
										if(rom<num)
										{
												
												propIds[times-1]=spcailDrops.MutexPorps[j][k].Id;
												break;
										}
								}

								/*如果不为空 */
								if(propIds[times-1]>0){break;}
						}
				} else {
						
						/* 金币抽奖 */
						for (int i=0; i < times; i++) {
								for(int j=0;j<goldDropInfos.MutexPorps.Count;j++)
								{
										/* 当前关卡物品独占掉落信息 */
										rom=Random.Range(0,10000);
										num=0;
										for(int k=0;k<goldDropInfos.MutexPorps[j].Length;k++)
										{
												num+=goldDropInfos.MutexPorps[j][k].DropProbability;
												if(rom<num)
												{
														/* 抽取的每个物品Id */
														num=0;
														propIds[i]=goldDropInfos.MutexPorps[j][k].Id;
														break;
												}
										}
										
										if(num.Equals(0)){break;}
									
										
								}
						}						 
				}
				/* 设置再次抽奖信息 */
				initAgainInfo ();
				/* 保存抽奖得到的物品 */
				lotteryProps=new PropInfo[times];
				/* 显示抽取的物品并弹出 */
				showLotteryPart.GetComponent<RectTransform>().localScale = new Vector3 (1, 1, 1);
				/* 禁止再次抽奖 */
				canLotteryAngin=false;
				/* 标记已经可以显示抽奖得到的物品了 */
				showResult=true;
				/* 播放声音 */
				SoundManager.getInstance ().Play (SoundInfo.getMusicName (6));
				/* 生成打开宝箱动画打开 */
				Singleton<MapPrefabPoolManager>.Instance.addPool ("open_box");
				/*生成奖励箱子 */
				openBox=Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("open_box").gameObject;
				openBox.transform.parent=gameObject.transform;
				openBox.GetComponent<RectTransform>().localScale = new Vector3 (1,1,1);
				openBox.GetComponent<RectTransform>().localPosition = new Vector3 (0,400,0);
				/* 延迟光芒等待动画主体显示 */
				yield return new WaitForSeconds (0.5f);
				/* 生成光芒 */
				Singleton<MapPrefabPoolManager>.Instance.addPool ("open_light");
				openLight=Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("open_light").gameObject;
				openLight.transform.parent=gameObject.transform;
				openLight.GetComponent<RectTransform>().localScale = new Vector3 (1,1,1);
				openLight.GetComponent<RectTransform>().localPosition = new Vector3 (-9,57,0);

				/* 生成抽到的物品预制体 */
				itemObjs=new GameObject[times];
				// The loop yields inside, so items are revealed one after another, each moving for
				// about 0.3 s.
				for (int i=0; i < times; i++) {
						lotteryProps[i]=ReadConfigureInfo.getPropInfo( propIds[i]);
						/* 生成物品 */
						itemObjs[i] = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("LotteryItem").gameObject;
						itemObjs[i].transform.parent = gameObject.transform;
						itemObjs[i].transform.localScale = new Vector3 (0, 0,1);
						itemObjs[i].transform.localPosition = new Vector3 (0, 0);
						/* 初始化设置图片信息 */
						itemObjs[i].GetComponent<LotteryItem> ().initInfo ( lotteryProps[i],1);
						descTexts[i]="获得道具"+lotteryProps[i].Name;
						/*添加动作 */
						itemObjs [i].GetComponent<RectTransform>().localScale = new Vector3 (1, 1, 1);
						float s = 0;
						float time = 0.3f;
						// rate = 1 / 0.3 ≈ 3.33, so s reaches 1 after about 0.3 s, which is about
						// 18 frames at 60 fps.
						double rate = 1 / time;
						while (s < 1) {
								s += (float)(Time.deltaTime * rate);
								// Slots sit at x = -240 + i × 120, which gives -240, -120, 0, 120
								// and 240 for five items.
								itemObjs[i].GetComponent<RectTransform>().localPosition =Vector3.Lerp(Vector3.zero, new Vector3 (-240 + i * 120,40, 0), Tween.easeOutBack (0, 1, s));
								yield return 0;
						}
						// s usually passes 1 on its last step, so the item is snapped to its exact
						// slot.
						itemObjs[i].GetComponent<RectTransform>().localPosition =new Vector3 (-240 + i * 120,40, 0);

				}
				/* 显示描述 */
				StartCoroutine (showLotteryTenText ());
		
		}

		/* 关闭界面 */
		public void BtnCloseClick(){
				// While a draw is still revealed (canLotteryAngin false) its items are not all
				// spawned or stored yet, so the result cannot be closed.
				if (showResult && !canLotteryAngin) {return;}
				/*屏蔽触摸 */
				MapManager.canTouch = false;
				/*播放声音 */
				SoundManager.getInstance ().Play (SoundInfo.getMusicName (FileType.SOUND_BUTTON));
				/* 如果是结果显示关闭 */
				if (showResult) {
						/* 回收之前生成的物品 */
						/*回收奖励盒子 */
						if(openBox!=null)
						{Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (openBox.transform); openBox=null;}
						/*回收奖励光芒 */
						if(openLight!=null)
						{Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (openLight.transform); openLight=null;}
						// Despawns every revealed item; the guard above leaves close to a finished
						// draw, whose itemObjs exist.
						for (int i=0; i < itemObjs.Length; i++) {
								Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (itemObjs [i].transform);
						}
						/* 是否显示标记 */
						showResult = false;
						/*重制抽奖显示层信息 */
						showLotteryPart.GetComponent<RectTransform>().localScale = Vector3.zero;

				} else {
						/*是否显示道具显示 */
						MapManager.canTouch = true;
						/* 显示小红点和领取额外奖励 */
						mapManager.chargeFightChange ();
						mapManager.dealPayTip ();
						// The showcase items go back to the pool with the panel, as the next open spawns its own.
						foreach (LotteryItem item in showProplayer.GetComponentsInChildren<LotteryItem> (false)) {
								Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (item.transform);
						}
						/*关闭当前界面 */
						Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (this.transform);
				}
				
		}

		/*单次抽奖关闭按钮 */
		public void BtnBackClick(){
			// As in BtnCloseClick, a draw still being revealed cannot be closed.
			if (showResult && !canLotteryAngin) {return;}
			// Unlike BtnCloseClick, this only ever closes the result layer; it nulls the box and
			// light so later checks skip them.
			if(openBox!=null)
			{Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (openBox.transform); openBox=null;}
			/*回收奖励光芒 */
			if(openLight!=null)
			{Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (openLight.transform); openLight=null;}
			/*屏蔽触摸 */
				MapManager.canTouch = false;
				/*播放声音 */
				SoundManager.getInstance ().Play (SoundInfo.getMusicName (FileType.SOUND_BUTTON));
				/* 回收之前生成的物品 */
				for (int i=0; i < itemObjs.Length; i++) {
						Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (itemObjs [i].transform);
				}
				/* 是否显示标记 */
				showResult = false;
				/*重制抽奖显示层信息 */
				showLotteryPart.GetComponent<RectTransform>().localScale = Vector3.zero;
				
		}
		/*钻石购买 */
		public void DimaondPay(){
				Singleton<MapPrefabPoolManager>.Instance.addPool ("DiamondsShopView");
				GameObject obj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("DiamondsShopView").gameObject;
				obj.transform.parent = transform.parent;
				obj.GetComponent<RectTransform>().localScale = new Vector3 (1, 1, 1);
				obj.GetComponent<RectTransform>().localPosition = Vector3.zero;
				obj.GetComponent<DiamondsShopView> ().initInfo (2);
		}
		/*金币购买 */
		public void GoldPay(){
				Singleton<MapPrefabPoolManager>.Instance.addPool ("BuyGoldTip");
				GameObject obj =Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("BuyGoldTip").gameObject;
				obj.transform.parent = transform.parent;
				obj.GetComponent<RectTransform>().localScale = new Vector3 (1, 1, 1);
				obj.GetComponent<RectTransform>().localPosition = Vector3.zero;
				obj.GetComponent<BuyGoldTip> ().initInfo (2);
		}
}
