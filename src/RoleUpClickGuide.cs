/*
 * Sets the "RoleUpTip" key that RoleUpTip.initInfo checks, then calls roleView.OnRoleUpClick and
 * destroys itself.
 */
using UnityEngine;

public class RoleUpClickGuide : MonoBehaviour {
	private RoleView roleView;

	public void initInfo(RoleView roleView)
	{
		this.roleView = roleView;
	}

	public void OnButtonClick()
	{
		PlayerPrefs.SetInt("RoleUpTip",1);
		roleView.OnRoleUpClick();
		GameObject.Destroy(this.gameObject);
    }
}
