/*
 * Skill reward card whose icon is the sprite numbered Id minus 200010, e.g. Id 200013 loads
 * skill3; a click reopens winTip's reward tips and destroys the card.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardSkillTip : MonoBehaviour {

	public Text name;
	public Image icon;
	private WinTip winTip;

	public void initInfo(WinTip winTip,SkillInfo info)
	{
		this.winTip = winTip;
		name.text = info.Name ;
		icon.sprite = Resources.Load<SpriteRenderer>("Prefab/taskPrefab/skill"+(info.Id - 200010)).sprite;
	}

	public void OnButtonClick()
	{
        winTip.showRewardTipManager();
		GameObject.Destroy(this.gameObject);
	}
}
