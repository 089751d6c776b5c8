/*
 * Shows the hero's stats as text and keeps a DragonBones figure of the hero as a child of this
 * object. initBaseInfo fills the texts from AngleInfo.Angle and builds the figure, while Update
 * shows or hides it every frame from the static angelState, which tip windows set to 2 and back to
 * 1 while they cover this view.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DragonBones.Animation;
using DragonBones.Display;

/// <summary>
/// 角色界面的属性和角色形象
/// </summary>
public class AngelInfoPart : MonoBehaviour {
	public Text rankInfo;
	public Text attackInfo;
	public Text protectInfo;
	public Text healthInfo;
	public Text critInfo;
	public Text sidestepInfo;
	public Text fightInfo;
	//角色形象是否显示
	public static bool angelActive = false;
	//1显示，2被提示框遮住时隐藏
	public static int angelState = 1;
	private DragonBones.Armature armature;
	private GameObject angel;

	/// <summary>
	/// Runs every frame, so a change another script makes to angelState shows here without a call.
	/// </summary>
	void Update () {
		if (angel != null) {
			angel.SetActive (angelState == 1);
		}
	}

	public void initBaseInfo(){
		rankInfo.text = AngleInfo.Angle.Rank + "";
		attackInfo.text = AngleInfo.Angle.AttackLevel + "";
		protectInfo.text = AngleInfo.Angle.ProtectLevel + "";
		healthInfo.text = AngleInfo.Angle.Health + "";
		critInfo.text = AngleInfo.Angle.Crit + "";
		sidestepInfo.text = AngleInfo.Angle.Sidestep + "";
		fightInfo.text = AngleInfo.Angle.Effective + "";
		// The figure is rebuilt each time, so a new look (role-up purchase, wing) shows at once.
		if (armature != null) {
			GameObject.Destroy (angel);
			WorldClock.Clock.Remove (armature);
		}
		armature = GlobalManager.angle_factory.BuildArmature (GlobalManager.skeletonData.Name, null, GlobalManager.skeletonData.Name, null, null);
		angel = (armature.Display as UnityArmatureDisplay).Display;
		angel.transform.parent = this.transform;
		angel.transform.localPosition = Vector3.zero;
		angel.SetActive (angelState == 1);
		// Advances the new animation by one second at once; after that the world clock drives it.
		armature.AdvanceTime (1.0f);
		WorldClock.Clock.Add (armature);
	}
}
