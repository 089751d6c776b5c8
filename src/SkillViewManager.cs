/*
 * Fills the skill panel from the "SkillIds" pref. Each slot up to the number of saved ids shows
 * that skill's name and icon, and later slots are hidden. Closing plays the button sound, lets the
 * map take touches again and despawns the panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 技能界面：英雄拥有的技能（"SkillIds"）的名称和图标
/// </summary>
public class SkillViewManager : MonoBehaviour {

	public Text[] skillNames;

	public Image[] skillIcons;

	public void initInfo(){
		int[] skillIds = PrefsUtil.GetArrayInt ("SkillIds");
		for (int i = 0; i < skillIcons.Length; i++) {
			// skillIcons sets the slot count, so skillNames must be at least as long.
			if (i < skillIds.Length) {
				SkillInfo info = ReadConfigureInfo.ReadSkillInfo (skillIds [i]);
				skillNames [i].text = info.Name;
				// Skill icons are numbered by their offset from 200010, as RewardSkillTip loads them.
				skillIcons [i].sprite = Resources.Load<SpriteRenderer> ("Prefab/taskPrefab/skill" + (info.Id - 200010)).sprite;
				skillNames [i].gameObject.SetActive (true);
				skillIcons [i].gameObject.SetActive (true);
			} else {
				skillNames [i].gameObject.SetActive (false);
				skillIcons [i].gameObject.SetActive (false);
			}
		}
	}

	public void OnCloseClick(){
		SoundManager.getInstance ().Play (SoundInfo.getMusicName (FileType.SOUND_BUTTON));
		MapManager.canTouch = true;
		Singleton<MapPrefabPoolManager>.Instance.spawnPool.Despawn (transform);
	}
}
