using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Floating reward text: rises and fades over one second, then goes back to the pool.
/// </summary>
public class GetDropDesc : MonoBehaviour {
	public Text desc;

	public void initInfo(string text){
		desc.text = text;
		StartCoroutine (floatUp ());
	}

	private IEnumerator floatUp(){
		Vector3 startPos = transform.localPosition;
		float i = 0;
		while (i < 1) {
			i += Time.deltaTime;
			transform.localPosition = startPos + new Vector3 (0, 100 * i, 0);
			desc.color = Color.Lerp (new Color (1, 1, 1, 1), new Color (1, 1, 1, 0), i);
			yield return 0;
		}
		Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (transform);
	}
}
