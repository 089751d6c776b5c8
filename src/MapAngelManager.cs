/*
 * Shows the player character's name, head image, level and fight value on the map, drawing each
 * number as a row of digit images picked from sprite arrays. initAngleInfo fills everything once
 * and keeps the MapManager for angelIconClick, which opens a RoleView panel. Afterwards, other
 * code can set the static updateInfo flag, and the next Update redraws level and fight value from
 * AngleInfo.Angle.Rank and Effective.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapAngelManager : MonoBehaviour {
		//地图管理器
		MapManager mapManager;
		// 名称
		public Text angleName;
		//战斗力
		public Image[] fightNums;
		//图片序列
		public Sprite[] fightNumSprites;
		/// <summary>
		/// Five level digit slots: one-digit levels use slot 1 alone, two-digit levels use slots 3
		/// and 4, and three-digit or larger levels use slots 0 to 2. Both sprite arrays are indexed
		/// by digit, so each needs ten entries.
		/// </summary>
		public Image[] angleLevels;
		public Sprite[] levelNumSprites;
		//头像
		public Image  angelHead;
		//是否需要更新信息
		public static bool updateInfo=false;
		//猫眼等级
		public void setAngleLevel(int level){
				// Each branch turns on only the slots it uses. Level 47 shows levelNumSprites[4]
				// in slot 3 and [7] in slot 4; level 305 shows 3, 0 and 5 in slots 0, 1 and 2.
				if (level < 10) {
						angleLevels [0].gameObject.SetActive (false);
						angleLevels [1].gameObject.SetActive (true);
						angleLevels [2].gameObject.SetActive (false);
						angleLevels [3].gameObject.SetActive (false);
						angleLevels [4].gameObject.SetActive (false);
						angleLevels [1].sprite = levelNumSprites [level];
				} else if (level < 100) {
						angleLevels [0].gameObject.SetActive (false);
						angleLevels [1].gameObject.SetActive (false);
						angleLevels [2].gameObject.SetActive (false);
						angleLevels [3].gameObject.SetActive (true);
						angleLevels [4].gameObject.SetActive (true);
						angleLevels [3].sprite = levelNumSprites [level / 10];
						angleLevels [4].sprite = levelNumSprites [level % 10];


				} else if (level < 1000) {
						angleLevels [0].gameObject.SetActive (true);
						angleLevels [1].gameObject.SetActive (true);
						angleLevels [2].gameObject.SetActive (true);
						angleLevels [3].gameObject.SetActive (false);
						angleLevels [4].gameObject.SetActive (false);
						angleLevels [0].sprite = levelNumSprites [level / 100];
						angleLevels [1].sprite = levelNumSprites [(level % 100) / 10];
						angleLevels [2].sprite = levelNumSprites [(level % 100) % 10];
				} else {
						/* 大于999 */
						angleLevels [0].gameObject.SetActive (true);
						angleLevels [1].gameObject.SetActive (true);
						angleLevels [2].gameObject.SetActive (true);
						angleLevels [3].gameObject.SetActive (false);
						angleLevels [4].gameObject.SetActive (false);
						// Any level of 1000 or more is drawn as 999.
						angleLevels [0].sprite = levelNumSprites [9];
						angleLevels [1].sprite = levelNumSprites [9];
						angleLevels [2].sprite = levelNumSprites [9];

				}
				
		}

	/* Update is called once per frame */
		void Update () {
				// The flag is cleared before the redraw, so one set causes a single refresh. Being
				// static, it is shared by every instance, and the first instance to run Update
				// clears it.
				if (updateInfo) {
						updateInfo=false;
						setAngleLevel (AngleInfo.Angle.Rank);
						initFightValue ();
				}

		}
		//初始化猫眼信息
		public void initAngleInfo(MapManager mapManager){
				//保存上下文
				this.mapManager = mapManager;
				//设置名称
				angleName.text=AngleInfo.Angle.Name;
				//战斗力
				initFightValue ();
				//等级
				setAngleLevel (AngleInfo.Angle.Rank);
				//头像
				angelHead.sprite=Resources.Load<SpriteRenderer> ("Prefab/MapPool/MainUI_Hero0"+PlayerPrefs.GetInt("AngleResourse")).sprite;
		}
		//点击猫眼头像显示详细信息
		public  void angelIconClick(){
				/* 播放声音 */
				SoundManager.getInstance ().Play (SoundInfo.getMusicName (3));
				/* 显示猫眼详细信息 */
				Singleton<MapPrefabPoolManager>.Instance.addPool ("RoleView");
				// The panel is parented to this object's grandparent at its origin and scale 1.
				// initInfo gets the MapManager saved by initAngleInfo, so that must run before any
				// click.
				GameObject roleView = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("RoleView").gameObject; 
				roleView.transform.parent = this.transform.parent.parent;
				roleView.GetComponent<RectTransform>().localPosition=Vector3.zero;
				roleView.GetComponent<RectTransform>().localScale= new Vector3 (1, 1, 1);
				roleView.GetComponent<RoleView> ().initInfo (mapManager);
		}
		//初始化猫眼战斗力
		private void initFightValue(){
				// Digits fill from index 0 leftward; values of 100000 or more show 99999, as levels
				// over 999 show 999.
				int value=AngleInfo.Angle.Effective;
				if (value > 99999) {value = 99999;}
				if (value < 10) {
						fightNums [0].gameObject.SetActive (true);
						fightNums [1].gameObject.SetActive (false);
						fightNums [2].gameObject.SetActive (false);
						fightNums [3].gameObject.SetActive (false);
						fightNums [4].gameObject.SetActive (false);
						/*赋值图片 */
						fightNums [0].sprite = fightNumSprites [value];
				} else if (value < 100) {
						fightNums [0].gameObject.SetActive (true);
						fightNums [1].gameObject.SetActive (true);
						fightNums [2].gameObject.SetActive (false);
						fightNums [3].gameObject.SetActive (false);
						fightNums [4].gameObject.SetActive (false);
						/*赋值图片 */
						fightNums [0].sprite = fightNumSprites [value / 10];
						fightNums [1].sprite = fightNumSprites [value % 10];
				} else if (value < 1000) {
						fightNums [0].gameObject.SetActive (true);
						fightNums [1].gameObject.SetActive (true);
						fightNums [2].gameObject.SetActive (true);
						fightNums [3].gameObject.SetActive (false);
						fightNums [4].gameObject.SetActive (false);
						/*赋值图片 */
						fightNums [0].sprite = fightNumSprites [value / 100];
						fightNums [1].sprite = fightNumSprites [(value % 100) / 10];
						fightNums [2].sprite = fightNumSprites [(value % 100) % 10];
				}else if (value < 10000) {
						fightNums [0].gameObject.SetActive (true);
						fightNums [1].gameObject.SetActive (true);
						fightNums [2].gameObject.SetActive (true);
						fightNums [3].gameObject.SetActive (true);
						fightNums [4].gameObject.SetActive (false);
						// For 4821, 4821/1000 = 4, 821/100 = 8, 21/10 = 2 and 21%10 = 1 fill slots
						// 0 to 3; each modulo strips the higher digits.
						fightNums [0].sprite = fightNumSprites [value / 1000];
						fightNums [1].sprite = fightNumSprites [(value % 1000) / 100];
						fightNums [2].sprite = fightNumSprites [((value % 1000) % 100) / 10];
						fightNums [3].sprite = fightNumSprites [((value % 1000) % 100) % 10];
				} else if (value < 100000) {
						fightNums [0].gameObject.SetActive (true);
						fightNums [1].gameObject.SetActive (true);
						fightNums [2].gameObject.SetActive (true);
						fightNums [3].gameObject.SetActive (true);
						fightNums [4].gameObject.SetActive (true);
						// For 52708, the slots get 5, 2, 7, 0 and 8.
						fightNums [0].sprite = fightNumSprites [value / 10000];
						fightNums [1].sprite = fightNumSprites [(value % 10000) / 1000];
						fightNums [2].sprite = fightNumSprites [((value % 10000) % 1000) / 100];
						fightNums [3].sprite = fightNumSprites [(((value % 10000) % 1000) % 100) / 10];
						fightNums [4].sprite = fightNumSprites [(((value % 10000) % 1000) % 100) % 10];
				}
		}
}
