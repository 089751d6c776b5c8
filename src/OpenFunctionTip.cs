/*
 * Shows an unlock notice whose images depend on a type code: 0 for the lottery, 1 for the gold
 * level, and any other value for a skill numbered by that code. After initInfo fills the images, a
 * coroutine adds an open button 1.5 seconds later and hands it the type and this component. A
 * click then opens the lottery tip, enters or pays for the gold level, or opens the skill view.
 * DestroyTip closes the notice without acting. Both handlers rely on initInfo having set
 * mapManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class OpenFunctionTip : MonoBehaviour {
	public Image title;
	public Image desc;
	public Image btnIcon;
	private GameObject openBtn;

	private MapManager mapManager;

	private OpenFunctionTip functionTip;
	private int type;

	public void initInfo(int type,MapManager mapManager){
		this.mapManager = mapManager;

		this.type = type;

		// Gets this same component, which is then passed on to the open button.
		functionTip = this.gameObject.GetComponent<OpenFunctionTip> ();
		if (type.Equals (0)) {
			title.sprite = Resources.Load<SpriteRenderer>("Prefab/openTip/open_new_function").sprite;
			desc.sprite = Resources.Load<SpriteRenderer>("Prefab/openTip/level_lottery").sprite;
			btnIcon.sprite = Resources.Load<SpriteRenderer>("Prefab/openTip/btn_lottery").sprite;

		} else if (type.Equals (1)) {
			title.sprite = Resources.Load<SpriteRenderer>("Prefab/openTip/open_new_function").sprite;
			desc.sprite = Resources.Load<SpriteRenderer>("Prefab/openTip/level_gold").sprite;
			btnIcon.sprite = Resources.Load<SpriteRenderer>("Prefab/openTip/btn_gold_level").sprite;

		} else {
			title.sprite = Resources.Load<SpriteRenderer>("Prefab/openTip/open_new_skill").sprite;
			// For skills the type is appended to the paths, so type 7 loads skill_desc_7 and
			// skill7.
			desc.sprite = Resources.Load<SpriteRenderer>("Prefab/openTip/skill_desc_"+type).sprite;
			btnIcon.sprite = Resources.Load<SpriteRenderer>("Prefab/taskPrefab/skill"+type).sprite;
		}

		StartCoroutine (moveOpenBtn ());
	}

	IEnumerator moveOpenBtn () {
		yield return new WaitForSeconds (1.5f);

		openBtn = Instantiate (Resources.Load<GameObject> ("Prefab/MapPool/OpenBtnPrefab"), Vector3.zero, Quaternion.identity) as GameObject;
		openBtn.transform.parent = this.transform;
		openBtn.GetComponent<RectTransform> ().localPosition = new Vector3 (-3, -3, -1);
		// The button starts at zero scale, so it stays invisible until something scales it up.
		openBtn.GetComponent<RectTransform> ().localScale = new Vector3 (0, 0, 0);
		openBtn.GetComponent<OpenBtnPrefab> ().initInfo (this.type,functionTip);
	}
	public void OnButtonClick () {
		SoundManager.getInstance().Play(SoundInfo.getMusicName(3));
		// Type 0 replaces this notice with a pooled LotteryTip under the same parent.
		if (this.type.Equals (0)) {
			Singleton<MapPrefabPoolManager>.Instance.addPool ("LotteryTip");
			GameObject lotteryTip = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("LotteryTip").gameObject;
			lotteryTip.transform.parent = this.transform.parent;
			lotteryTip.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			lotteryTip.GetComponent<RectTransform> ().localPosition = Vector3.zero;
			lotteryTip.GetComponent<Lotterydiamond> ().initInfo (mapManager);
			Destroy (this.gameObject);
		} else if(this.type.Equals(1)){
			MapManager.canTouch = true;
			//进入金币关 判断是否有金币关次数
			if(PlayerPrefs.GetInt("GoldLevelTimes") > 1){
				PlayerPrefs.SetInt("GoldLevelTimes", PlayerPrefs.GetInt("GoldLevelTimes") - 1);
				PlayerPrefs.SetInt("IsGoldLevel",1);
				PlayerPrefs.SetString("LastScene","MapScene");
				Application.LoadLevel("GameScene");
			}else{
				GameManager.getPayInstance ().pay (3);
				//购买
			}
		}else{//技能解锁
			//解锁界面显示完毕后就把new去了
			if(PlayerPrefs.GetInt("ShowSkillNew") != 0){
				PlayerPrefs.SetInt("ShowSkillNew",0);
			}

			mapManager.dealPayTip ();
			
			Singleton<MapPrefabPoolManager>.Instance.addPool ("SkillView");
			GameObject skillView = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("SkillView").gameObject;
			// The skill view goes under the grandparent, one level above the notice's own
			// container.
			skillView.transform.parent = this.transform.parent.parent;
			skillView.GetComponent<RectTransform> ().localPosition = Vector3.zero;
			skillView.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			skillView.GetComponent<SkillViewManager> ().initInfo ();
		}
	}


	//点击提示处 关闭提示内容
	public void DestroyTip () {
		mapManager.dealPayTip ();
		this.mapManager.buttonManager.updateBtnInfo ();
		Destroy (this.gameObject);
	}
}
