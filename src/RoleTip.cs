/*
 * Map hint that points the player to the role view. Types 0 and 1 wait for a tap; type 2 closes
 * itself after four seconds and calls mapManager.dealPayTip. A tap records a guide flag for type 0
 * or 1, then spawns RoleView from the pool under this tip's grandparent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RoleTip : MonoBehaviour {
	private MapManager mapManager;
    private int type;

	public Text tipText;

    public void initInfo(MapManager mapManager, int type)
	{
		this.mapManager = mapManager;
        this.type = type;

		if (type.Equals (0)) {
			tipText.text = "大侠,角色是时候提升战力了!";
		} else if(type.Equals(1)){
            tipText.text = "大侠,多余的装备会自动放进背包哦!";
        }else if(type.Equals(2)) {
			tipText.text = "大侠,角色是时候提升战力了!";
			StartCoroutine (DestroyEvent ());
		}
	}

	void Update()
	{
	}

	IEnumerator DestroyEvent()
	{
		yield return new WaitForSeconds (4.0f);
		mapManager.dealPayTip ();
		// A tap before the four seconds destroys the object, which stops this coroutine, so
		// dealPayTip is skipped in that case.
		GameObject.Destroy(this.gameObject);
	}

	public void OnButtonClick()
	{
        SoundManager.getInstance().Play(SoundInfo.getMusicName(3));
        if (type.Equals(1))
        {
            PlayerPrefs.SetInt("guideProp", 1);
        }
        else if (type.Equals(0))
        {
            PlayerPrefs.SetInt("guideRoleUp", 1);
        }
		Singleton<MapPrefabPoolManager>.Instance.addPool("RoleView");
		GameObject obj = Singleton<MapPrefabPoolManager>.Instance.spawnPool.Spawn("RoleView").gameObject;
		obj.transform.parent = this.transform.parent.parent;
		obj.GetComponent<RectTransform>().localPosition = Vector3.zero;
		obj.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
		obj.GetComponent<RoleView>().initInfo(mapManager);
		GameObject.Destroy(this.gameObject);
	}
}
