using UnityEngine;
using System.Collections;

/// <summary>
/// 奖励道具逐个提示：穿戴或放入背包
/// </summary>
public class RewardTipManager : MonoBehaviour {
	public RewardPropTip rewardPropTip;
	//奖励提示是否打开
	public static bool RewardOnTip = false;
	private PropInfo[] props;
	private int index;

	public void initInfo(PropInfo[] props){
		RewardOnTip = true;
		this.props = props;
		index = -1;
		showNextProp ();
	}

	/// <summary>
	/// dealType: 0 nothing worn in that slot, 1 better than the worn piece, 2 put in the backpack.
	/// </summary>
	private void showNextProp(){
		index++;
		if (index >= props.Length) {
			RewardOnTip = false;
			MapTopInfo.updateInfo = true;
			MapAngelManager.updateInfo = true;
			Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (this.transform);
			return;
		}
		int dealType = 0;
		foreach (int wearId in GamePropManager.Instance.WearDecorationIds) {
			PropInfo wearOne = ReadConfigureInfo.getPropInfo (wearId);
			if (wearOne.DecorationID.Equals (props [index].DecorationID)) {
				dealType = props [index].Worth > wearOne.Worth ? 1 : 2;
				break;
			}
		}
		rewardPropTip.gameObject.SetActive (true);
		rewardPropTip.initInfo (this, props [index], dealType);
	}

	public void showResultDesc(string[] texts, bool isSuitTip){
		StartCoroutine (showDescs (texts));
	}

	private IEnumerator showDescs(string[] texts){
		// The prop tip hides itself after its click, so the next one is shown a frame later.
		yield return 0;
		Singleton<MapPrefabPoolManager>.Instance.addPool ("GetDropDesc");
		for (int i = 0; i < texts.Length; i++) {
			GameObject descObj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("GetDropDesc").gameObject;
			descObj.transform.parent = this.transform.parent;
			descObj.GetComponent<RectTransform> ().localPosition = Vector3.zero;
			descObj.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			descObj.GetComponent<GetDropDesc> ().initInfo (texts [i]);
			yield return new WaitForSeconds (0.3f);
		}
		showNextProp ();
	}

	public void showNowDescTips(){
		StartCoroutine (showDescs (new string[0]));
	}
}
