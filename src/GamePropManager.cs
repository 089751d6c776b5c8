using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The worn props and the backpack, kept as id arrays in prefs; the backpack holds one id per unit.
/// </summary>
public class GamePropManager {

	public static GamePropManager Instance = new GamePropManager();

	public int[] WearDecorationIds {
		get { return PrefsUtil.GetArrayInt("WearDecorationIds"); }
		set { PrefsUtil.SetArrayInt("WearDecorationIds", value); }
	}

	public int[] BackpackIds {
		get { return PrefsUtil.GetArrayInt("BackpackIds"); }
	}

	public void addBackPackId(PropInfo prop, int count) {
		List<int> ids = new List<int>(BackpackIds);
		for (int i = 0; i < count; i++) {
			ids.Add(prop.Id);
		}
		PrefsUtil.SetArrayInt("BackpackIds", ids.ToArray());
	}

	public void MinusBackPackId(PropInfo prop, int count) {
		List<int> ids = new List<int>(BackpackIds);
		for (int i = 0; i < count; i++) {
			ids.Remove(prop.Id);
		}
		PrefsUtil.SetArrayInt("BackpackIds", ids.ToArray());
	}

	/// <summary>
	/// Counts the worn pieces of each set into "WearSuitIds" / "WearSuitCounts".
	/// </summary>
	public void setSuit() {
		List<int> suitIds = new List<int>();
		List<int> suitCounts = new List<int>();
		foreach (int id in WearDecorationIds) {
			int suitId = ReadConfigureInfo.getPropInfo(id).SuitId;
			if (suitId > 0) {
				int index = suitIds.IndexOf(suitId);
				if (index < 0) {
					suitIds.Add(suitId);
					suitCounts.Add(1);
				} else {
					suitCounts[index]++;
				}
			}
		}
		PrefsUtil.SetArrayInt("WearSuitIds", suitIds.ToArray());
		PrefsUtil.SetArrayInt("WearSuitCounts", suitCounts.ToArray());
	}

	/// <summary>
	/// Hero stats = the Base* prefs + Rank times the growth of the angel ("AngleResourse" 1 or 3)
	/// + the stats of every worn prop.
	/// </summary>
	public void refrashAnglePreprotyInfos() {
		int[] growth = new int[3];
		if (PlayerPrefs.GetInt("AngleResourse").Equals(1)) {
			growth = new int[]{20, 20, 240};
		} else if (PlayerPrefs.GetInt("AngleResourse").Equals(3)) {
			growth = new int[]{40, 40, 480};
		}
		int rank = AngleInfo.Angle.Rank;
		int attack = PlayerPrefs.GetInt("BaseAttackLevel") + growth[0] * rank;
		int protect = PlayerPrefs.GetInt("BaseProtectLevel") + growth[1] * rank;
		int health = PlayerPrefs.GetInt("BaseHealth") + growth[2] * rank;
		int crit = PlayerPrefs.GetInt("BaseCrit");
		int sidestep = PlayerPrefs.GetInt("BaseSidestep");
		foreach (int id in WearDecorationIds) {
			PropInfo prop = ReadConfigureInfo.getPropInfo(id);
			attack += prop.AttackLevel;
			protect += prop.ProtectLevel;
			health += prop.Health;
			crit += prop.Crit;
			sidestep += prop.Sidestep;
		}
		AngleInfo.Angle.AttackLevel = attack;
		AngleInfo.Angle.ProtectLevel = protect;
		AngleInfo.Angle.Health = health;
		AngleInfo.Angle.Crit = crit;
		AngleInfo.Angle.Sidestep = sidestep;
	}
}
