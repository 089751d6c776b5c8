/*
 * A panel for buying stamina (AngleInfo.Angle.Manual) with diamonds. Option 0 costs 2 for 1 point,
 * and option 1 costs 10 for 5 points. While the startRevivorManual pref is positive, it counts
 * down a 600-second regeneration period from MapManager.manualPassTime. openStyle 1 sets
 * MapTopInfo.onTipState, and if the angel part is active it sets angelState to 2; close restores
 * both. A purchase spawns reward and description popups, and too few diamonds opens the diamond
 * shop instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ManualTip : MonoBehaviour {

		public Text dimaonsCount;

		public Text currentDiamons;

		public Text timer;

		/// <summary>
		/// 0 selects the 1-point option and any positive value the 5-point option. It decides the
		/// cost, the gain and the popup text.
		/// </summary>
		private int choice_type = 0;

		public Image choiceImg;


		private int openStyle;

		private bool changeRole = false;

		public void initInfo(int openStyle)
		{
				this.openStyle = openStyle;
				if(openStyle.Equals(1))
				{	
						if(AngelInfoPart.angelActive)
						{
								// Records that angelState was changed, so BtnCloseClick restores
								// it only in that case.
								changeRole = true;
								AngelInfoPart.angelState = 2;
						}
						MapTopInfo.onTipState = true;
				}

				// The price colour is red when diamonds are below the default option's cost of 2.
				if(AngleInfo.Angle.Diamonds< 2)
				{	
						dimaonsCount.color = ColorUtil._red;
				}else{
						dimaonsCount.color = ColorUtil._waite;
				}
				dimaonsCount.text = "2";
				choice_type = 0;
				choiceImg.GetComponent<RectTransform>().localPosition = new Vector3(-110,4,0);
				currentDiamons.text = ""+AngleInfo.Angle.Diamonds;
			
				// The coroutine starts if regeneration is running or the AngelManual pref is below
				// 5. Its loop runs only while startRevivorManual is positive, so otherwise it ends
				// at once.
				if(PlayerPrefs.GetInt("startRevivorManual") > 0)
				{
						StartCoroutine(updateManual());		
				}else{
						if(PlayerPrefs.GetInt("AngelManual") < 5)
						{
								StartCoroutine(updateManual());
						}else{
								initManulInfo();
						}
				}
		}

		private IEnumerator updateManual()
		{
				while(PlayerPrefs.GetInt("startRevivorManual") > 0)
				{						
						// Remaining time is 600 minus the elapsed seconds, so 125 elapsed shows
						// 475 s. At 600 or more, or once AngelManual reaches 5, the timer is left
						// to initManulInfo.
						if(MapManager.manualPassTime < 600)
						{	
								if(PlayerPrefs.GetInt("AngelManual") < 5)
								{
										updateManualTime(600 - MapManager.manualPassTime);
								}else{
										initManulInfo();
								}
						}else{
								initManulInfo();
						}
						yield return new WaitForSeconds(1.0F);
				}
		}

		/// <summary>
		/// Formats as MM:SS with both parts padded to two digits when below 10. For example, 475
		/// gives "07:55", 9 gives "00:09" and 700 gives "11:40".
		/// </summary>
		private void updateManualTime(int time)
		{
				if(time >= 60)
				{
						if(time/60 < 10)
						{
								if(time%60 <10)
								{
										timer.text = "剩余时间 0"+time/60+":0"+time%60;
								}else{
										timer.text = "剩余时间 0"+time/60+":"+time%60;
								}
						}else{
								if(time%60 <10)
								{
										timer.text = "剩余时间 "+time/60+":0"+time%60;
								}else{
										timer.text = "剩余时间 "+time/60+":"+time%60;
								}
						}
				}else{
						if(time%60 <10)
						{
								timer.text = "剩余时间 00:0"+time%60;
						}else{
								timer.text = "剩余时间 00:"+time%60;
						}
				}
		}

		private void initManulInfo()
		{ 
				// Clears the timer only when stamina is 5 or more, and otherwise leaves the last
				// text in place.
				if(AngleInfo.Angle.Manual >= 5)
				{	
						timer.text = string.Empty;
				}
		}

		private IEnumerator showDesc()
		{
				// The 0.3 s delay lets the description appear after the reward popup. addPool runs
				// before Spawn so the pool has the entry.
				yield return new WaitForSeconds(0.3f);
				Singleton<MapPrefabPoolManager>.Instance.addPool("GetDropDesc");
				GameObject descObj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("GetDropDesc").gameObject;
				descObj.transform.parent = this.transform.parent;
				descObj.GetComponent<RectTransform>().localPosition = Vector3.zero;
				descObj.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
				descObj.GetComponent<GetDropDesc>().initInfo(choice_type >0?"获得体力5点":"获得体力1点");
		}

		public void BtnBuyClick()
		{	
				if(choice_type > 0)
				{
						// The 5-point option stops regeneration no matter what the resulting
						// stamina is.
						if(AngleInfo.Angle.Diamonds >= 10)
						{
								AngleInfo.Angle.Manual += 5;
								PlayerPrefs.SetInt("startRevivorManual",0);
								timer.text = string.Empty;
								
								AngleInfo.Angle.Diamonds -= 10;
								MapTopInfo.updateInfo = true;
								// Recolours against 10, the price of the option still selected.
								if(AngleInfo.Angle.Diamonds< 10)
								{	
										dimaonsCount.color = ColorUtil._red;
								}else{
										dimaonsCount.color = ColorUtil._waite;
								}
								currentDiamons.text = ""+AngleInfo.Angle.Diamonds;
								
								GameObject product = Object.Instantiate(Resources.Load<GameObject>("Prefab/Pool/SignReward"),Vector3.zero,Quaternion.identity) as GameObject;
								product.transform.parent = this.transform.parent;
								product.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
								product.GetComponent<RectTransform>().localPosition = Vector3.zero;
								product.GetComponent<SignRewardTip>().initInfo(9);
								StartCoroutine(showDesc());
						}else{
								Singleton<MapPrefabPoolManager>.Instance.addPool("DiamondsShopView");
								GameObject shop = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("DiamondsShopView").gameObject;
								shop.transform.parent = this.transform.parent;
								shop.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
								shop.GetComponent<RectTransform>().localPosition = Vector3.zero;
								// Both options open the same shop view with initInfo(2).
								shop.GetComponent<DiamondsShopView>().initInfo(2);
						}
				}else{
						if(AngleInfo.Angle.Diamonds >= 2)
						{
								AngleInfo.Angle.Manual += 1;
								// The 1-point option stops regeneration only once stamina reaches
								// 5.
								if(AngleInfo.Angle.Manual >= 5)
								{
										PlayerPrefs.SetInt("startRevivorManual",0);
										timer.text = string.Empty;
								}
								AngleInfo.Angle.Diamonds -= 2;
								MapTopInfo.updateInfo = true;
								if(AngleInfo.Angle.Diamonds< 2)
								{	
										dimaonsCount.color = ColorUtil._red;
								}else{
										dimaonsCount.color = ColorUtil._waite;
								}
								currentDiamons.text = ""+AngleInfo.Angle.Diamonds;
								
								GameObject product = Object.Instantiate(Resources.Load<GameObject>("Prefab/Pool/SignReward"),Vector3.zero,Quaternion.identity) as GameObject;
								product.transform.parent = this.transform.parent;
								product.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
								product.GetComponent<RectTransform>().localPosition = Vector3.zero;
								product.GetComponent<SignRewardTip>().initInfo(8);
								StartCoroutine(showDesc());
						}else{
								Singleton<MapPrefabPoolManager>.Instance.addPool("DiamondsShopView");
								GameObject shop = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("DiamondsShopView").gameObject;
								shop.transform.parent = this.transform.parent;
								shop.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
								shop.GetComponent<RectTransform>().localPosition = Vector3.zero;
								shop.GetComponent<DiamondsShopView>().initInfo(2);
						}
				}
		}
	
		public void BtnCloseClick()
		{
				// Undoes the openStyle 1 state before the panel returns to the pool.
				if(openStyle.Equals(1))
				{	
						MapTopInfo.onTipState = false;
						if(changeRole)
						{
								changeRole = false;
								AngelInfoPart.angelState = 1;
						}
				}
				SoundManager.getInstance().Play(SoundInfo.getMusicName(FileType.SOUND_BUTTON));
				Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn(transform);
		}

		public void BtnManual1Click()
		{		
				// Switching options updates the price label, recolours it against that price and
				// moves the highlight. The 1-point option sits at x -110, and the 5-point option
				// at x 172.
				choice_type = 0;
				dimaonsCount.text = "2";
				if(AngleInfo.Angle.Diamonds< 2)
				{	
						dimaonsCount.color = ColorUtil._red;
				}else{
						dimaonsCount.color = ColorUtil._waite;
				}
				SoundManager.getInstance().Play(SoundInfo.getMusicName(FileType.SOUND_BUTTON));
				choiceImg.GetComponent<RectTransform>().localPosition = new Vector3(-110,4,0);
		}

		public void BtnManual5Click()
		{
				choice_type = 1;
				dimaonsCount.text = "10";
				if(AngleInfo.Angle.Diamonds<10)
				{	
						dimaonsCount.color = ColorUtil._red;
				}else{
						dimaonsCount.color = ColorUtil._waite;
				}
				SoundManager.getInstance().Play(SoundInfo.getMusicName(FileType.SOUND_BUTTON));
				choiceImg.GetComponent<RectTransform>().localPosition = new Vector3(172,4,0);
		}
}
