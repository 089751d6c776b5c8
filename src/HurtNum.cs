/*
 * Shows a damage number with up to five digit sprites, then floats it upward while fading it and
 * returns it to the game pool. drawNum places and fills the digits and starts moveNum, so each
 * drawn number despawns itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HurtNum : MonoBehaviour {

	public SpriteRenderer[] numObjects;

	IEnumerator moveNum() {
		float i = 0;
		// Progress rises by half of deltaTime per frame, so the float and fade take about two
		// seconds.
		float rate = 1f/2.0f; 
		Vector3 startPosition = this.transform.localPosition;	
		while (i < 1.0f) {
			i += Time.deltaTime * rate;
			// One eased value drives both the 1.5-unit rise and the alpha fade of all five digits.
			this.transform.localPosition = Vector3.Lerp (startPosition, startPosition + new Vector3 (0, 1.5f, 0), Tween.easeOutBack (0, 1, i));
			numObjects[0].color = numObjects[1].color = numObjects[2].color = numObjects[3].color = numObjects[4].color = Color.Lerp (new Color (1, 1, 1, 1), new Color (1, 1, 1, 0), Tween.easeOutBack (0, 1, i));
			yield return 0;
		}
		// The end state is set exactly after the loop, since the last step can pass 1.
		this.transform.localPosition = startPosition + new Vector3 (0, 1.5f, 0);
		numObjects[0].color = numObjects[1].color = numObjects[2].color = numObjects[3].color = numObjects[4].color = new Color (1, 1, 1, 0);
		Singleton<GamePrefabPoolManager>.Instance.spawnPool.Despawn (transform);
	}

	public void drawNum(int num, float startPositionY, Sprite[] sprites){
		// Only the height is overwritten; x and z keep the spawn position.
		transform.position = new Vector3 (transform.position.x, startPositionY, transform.position.z);
		// The branch picks how many digits show, and digits are taken left to right: for 4273 the
		// four-digit branch gives 4273/1000 = 4, 4273%1000/100 = 2, 73/10 = 7, and 3.
		if (num < 10) {
			numObjects[1].gameObject.SetActive(false);
			numObjects[2].gameObject.SetActive(false);
			numObjects[3].gameObject.SetActive(false);
			numObjects[4].gameObject.SetActive(false);
			// Negative values leave the first digit's sprite as it was.
			if (num >= 0) {
				numObjects[0].sprite = sprites[num];
			}
		}else if (num < 100) {
			numObjects[1].gameObject.SetActive(true);
			numObjects[2].gameObject.SetActive(false);
			numObjects[3].gameObject.SetActive(false);
			numObjects[4].gameObject.SetActive(false);
			numObjects[0].sprite = sprites[num /10];
			numObjects[1].sprite = sprites[num % 10];
		}else if (num < 1000) {
			numObjects[1].gameObject.SetActive(true);
			numObjects[2].gameObject.SetActive(true);
			numObjects[3].gameObject.SetActive(false);
			numObjects[4].gameObject.SetActive(false);
			numObjects[0].sprite = sprites[num /100];
			numObjects[1].sprite = sprites[num % 100 / 10];
			numObjects[2].sprite = sprites[num % 100 % 10];
		}else if (num < 10000) {
			numObjects[1].gameObject.SetActive(true);
			numObjects[2].gameObject.SetActive(true);
			numObjects[3].gameObject.SetActive(true);
			numObjects[4].gameObject.SetActive(false);
			numObjects[0].sprite = sprites[num /1000];
			numObjects[1].sprite = sprites[num % 1000/ 100];
			numObjects[2].sprite = sprites[num % 1000 % 100 / 10];
			numObjects[3].sprite = sprites[num % 1000 % 100 % 10];
		}else if (num < 100000) {
			numObjects[1].gameObject.SetActive(true);
			numObjects[2].gameObject.SetActive(true);
			numObjects[3].gameObject.SetActive(true);
			numObjects[4].gameObject.SetActive(true);
			numObjects[0].sprite = sprites[num /10000];
			numObjects[1].sprite = sprites[num % 10000/ 1000];
			numObjects[2].sprite = sprites[num % 10000 % 1000/ 100];
			numObjects[3].sprite = sprites[num % 10000 % 1000 % 100 / 10];
			numObjects[4].sprite = sprites[num % 10000 % 1000 % 100 % 10];
		}
		StartCoroutine (moveNum ());
	}
}
