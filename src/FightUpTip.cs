using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 战斗力提升提示
/// </summary>
public class FightUpTip : MonoBehaviour {
	public Text fightInfo;
	public Text addInfo;
	//战斗力提示是否打开
	public static bool onFightUpTip = false;
	private int newValue;

	public void initInfo(int rise, int oldValue){
		onFightUpTip = true;
		newValue = oldValue + rise;
		fightInfo.text = oldValue + "";
		addInfo.text = "+" + rise;
		StartCoroutine (showRise (rise, oldValue));
	}

	IEnumerator showRise(int rise, int oldValue){
		// The value counts up from oldValue to the new value in about one second.
		float f = 0;
		while (f < 1) {
			f += Time.deltaTime;
			fightInfo.text = (oldValue + (int)(rise * Mathf.Min (f, 1))) + "";
			yield return 0;
		}
		yield return new WaitForSeconds (1.0f);
		fightUpEnd ();
	}

	public void fightUpEnd(){
		MapManager.fightValue = newValue;
		onFightUpTip = false;
		Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (this.transform);
	}
}
