/*
 * Guide overlay whose tap runs the panel's upgrade, as the upgrade button does, then removes
 * itself.
 */
using UnityEngine;

public class RoleUpTipClick : MonoBehaviour {
	private RoleUpTip upTip;

	public void initInfo(RoleUpTip upTip)
	{
		this.upTip = upTip;
	}

	public void OnButtonClick()
	{
		upTip.OnUpBtnClick();
		GameObject.Destroy (this.gameObject);
	}
}
