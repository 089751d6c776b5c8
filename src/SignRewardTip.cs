/*
 * Sets its image from the sign-in day. Days 8 and 9 use fixed sprites, and any other day n loads
 * Other_QianDao_(n+1), so day 2 loads Other_QianDao_3.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignRewardTip : MonoBehaviour {
	public void initInfo (int signDay) {
		if (signDay.Equals (8)) {
			gameObject.GetComponent<Image>().sprite = Resources.Load<SpriteRenderer>("Prefab/signPrefab/Other_QianDao_1TiLi").sprite;
		} else if (signDay.Equals (9)) {
			gameObject.GetComponent<Image>().sprite = Resources.Load<SpriteRenderer>("Prefab/signPrefab/Other_QianDao_3").sprite;
		} else {
			gameObject.GetComponent<Image>().sprite = Resources.Load<SpriteRenderer>("Prefab/signPrefab/Other_QianDao_"+(signDay+1)).sprite;
		}

	}

	private void DestroyEvent () {
		Destroy (this.gameObject);
	}
}
