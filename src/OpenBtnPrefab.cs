using UnityEngine;
using System.Collections;

/// <summary>
/// Button of the open-function tip: grows in from zero scale and hands its click to the tip.
/// </summary>
public class OpenBtnPrefab : MonoBehaviour {
	private OpenFunctionTip tip;

	public void initInfo(int type, OpenFunctionTip tip){
		this.tip = tip;
		StartCoroutine (showBtn ());
	}

	private IEnumerator showBtn(){
		float f = 0;
		double rate = 1 / 0.5;
		while (f < 1) {
			f += (float)(Time.deltaTime * rate);
			transform.localScale = Vector3.Lerp (Vector3.zero, new Vector3 (1, 1, 1), Tween.easeOutBack (0, 1, f));
			yield return 0;
		}
		transform.localScale = new Vector3 (1, 1, 1);
	}

	public void OnButtonClick(){
		tip.OnButtonClick ();
	}
}
