using UnityEngine;

public class RoleUpClickGuide : MonoBehaviour {
	private RoleView roleView;

	public void initInfo(RoleView roleView)
	{
		this.roleView = roleView;
	}

	public void OnButtonClick()
	{
		// This flag makes RoleUpTip add the click helper once, then delete the flag.
		PlayerPrefs.SetInt("RoleUpTip",1);
		Singleton<MapPrefabPoolManager>.Instance.addPool("RoleUpTip");
		GameObject obj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("RoleUpTip").gameObject;
		obj.transform.parent = this.transform.parent;
		obj.GetComponent<RectTransform>().localScale = new Vector3 (1, 1, 1);
		obj.GetComponent<RectTransform>().localPosition = new Vector3 (0, 0, 0);
		obj.GetComponent<RoleUpTip>().initInfo(roleView);
		GameObject.Destroy(this.gameObject);
    }
}
