using UnityEngine;
using System.Collections;

/// <summary>
/// Dodge indicator that floats up and fades, then returns itself to the game pool.
/// </summary>
public class ShanbiController : MonoBehaviour {
	private SpriteRenderer spriteRenderer;
	// OnEnable, not Start, so a pooled indicator spawned again floats up and despawns again;
	// moveNum waits a frame so it rises from where the caller places it after Spawn.
	void OnEnable () {
		this.spriteRenderer = gameObject.GetComponent<SpriteRenderer> ();
		StartCoroutine (moveNum ());
	}

	IEnumerator moveNum () {
		float i = 0.0f;
		// One over the duration; 1/1 means the effect lasts one second.
		float rate = 1.0f/1.0f;
		yield return 0;
		Vector3 startPos = this.transform.localPosition;
		while (i < 1.0f) {
			i += Time.deltaTime * rate;
			// easeOutBack overshoots past 1, so the sprite briefly rises above its end point.
			this.transform.localPosition = Vector3.Lerp (startPos, startPos + new Vector3 (0f, 1.5f, 0f), Tween.easeOutBack (0.0f, 1.0f, i));
			spriteRenderer.color = Color.Lerp (new Color (1f, 1f, 1f, 1f), new Color (1f, 1f, 1f, 0f), Tween.easeOutBack (0.0f, 1.0f, i));
			yield return 0;
		}
		// Snaps to the exact end state, since the last step may stop short of or beyond i = 1.
		transform.localPosition = startPos + new Vector3 (0f, 1.5f, 0f);
		spriteRenderer.color = new Color (1f, 1f, 1f, 0f);

		//回收
		Singleton<GamePrefabPoolManager>.Instance.spawnPool.Despawn(this.transform);
	}
}
