/*
 * Hides the info layer at zero scale and waits 0.3 seconds before building the ResultManager
 * prefab under it. After one more frame it shows the layer at full scale and turns off the loading
 * layer.
 */
using UnityEngine;
using System.Collections;

public class ResultLoadManager : MonoBehaviour {

	public GameObject infoLayer;
	public GameObject loadLayer;

	void Start () {
		infoLayer.transform.localScale = Vector3.zero;
		StartCoroutine(loadResource());
	}

	IEnumerator  loadResource()
	{
		yield return new WaitForSeconds(0.3f);
		GameObject resultMgr =  Instantiate(Resources.Load<GameObject>("Prefab/ViewPrefab/ResultManager"),Vector3.zero,Quaternion.identity) as GameObject;
		resultMgr.transform.parent = infoLayer.transform;
		resultMgr.transform.localScale =  new Vector3(1,1,1);
		resultMgr.transform.position = Vector3.zero;
		yield return 0;
		infoLayer.transform.localScale =  new Vector3(1,1,1);
		loadLayer.SetActive(false);
	}
}
