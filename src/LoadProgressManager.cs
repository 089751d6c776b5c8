/*
 * Waits one second, then asynchronously loads the scene named by the LoadScene preference.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadProgressManager : MonoBehaviour {

	public Transform loading_1;
	public Transform loading_2;
	public GameObject[] progressNum;
	private float time;
	AsyncOperation async;

	void Start () {
		StartCoroutine (loadScene ());
	}

	void Update () {
	
	}

	IEnumerator loadScene() {
		yield return new WaitForSeconds(1);
		// LoadSceneManager.loadMap stores MapScene there before opening this scene.
		async = Application.LoadLevelAsync (PlayerPrefs.GetString ("LoadScene"));
		yield return async;
	}
}
