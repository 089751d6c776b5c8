/*
 * showRewardTipManager adds the RewardTipManager prefab to the shared map pool and spawns it under
 * this tip at local origin and scale 1. It then passes rewardProps to it.
 */
using UnityEngine;

public class WinTip : MonoBehaviour {

	public PropInfo[] rewardProps;

	public void showRewardTipManager () {
		Singleton<MapPrefabPoolManager>.Instance.addPool ("RewardTipManager");
		GameObject tip = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn ("RewardTipManager").gameObject;
		tip.transform.parent = transform;
		tip.GetComponent<RectTransform> ().localPosition = Vector3.zero;
		tip.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		tip.GetComponent<RewardTipManager> ().initInfo (rewardProps);
	}
}
