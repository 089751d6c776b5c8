/*
 * Reads and writes the hero's stats straight through PlayerPrefs on every access, so values
 * persist and nothing is cached in the object; the static Angle instance is the shared access
 * point, and Effective folds the stored stats into one fight value.
 */
using UnityEngine;

/// <summary>
/// The hero, kept in PlayerPrefs under the property names (Manual under "AngelManual").
/// </summary>
public class AngleInfo {

	/// <summary>
	/// Holds no state of its own, so any other instance would see the same values.
	/// </summary>
	public static AngleInfo Angle = new AngleInfo();

	public int Gold {
		get { return PlayerPrefs.GetInt("Gold"); }
		set { PlayerPrefs.SetInt("Gold", value); }
	}

	public int Diamonds {
		get { return PlayerPrefs.GetInt("Diamonds"); }
		set { PlayerPrefs.SetInt("Diamonds", value); }
	}

	public int Manual {
		get { return PlayerPrefs.GetInt("AngelManual"); }
		set { PlayerPrefs.SetInt("AngelManual", value); }
	}

	public int Rank {
		get { return PlayerPrefs.GetInt("Rank"); }
		set { PlayerPrefs.SetInt("Rank", value); }
	}

	public string Name {
		get { return PlayerPrefs.GetString("Name"); }
	}

	public int AttackLevel {
		get { return PlayerPrefs.GetInt("AttackLevel"); }
		set { PlayerPrefs.SetInt("AttackLevel", value); }
	}

	public int ProtectLevel {
		get { return PlayerPrefs.GetInt("ProtectLevel"); }
		set { PlayerPrefs.SetInt("ProtectLevel", value); }
	}

	public int Health {
		get { return PlayerPrefs.GetInt("Health"); }
		set { PlayerPrefs.SetInt("Health", value); }
	}

	public int Crit {
		get { return PlayerPrefs.GetInt("Crit"); }
		set { PlayerPrefs.SetInt("Crit", value); }
	}

	public int Sidestep {
		get { return PlayerPrefs.GetInt("Sidestep"); }
		set { PlayerPrefs.SetInt("Sidestep", value); }
	}

	/// <summary>
	/// Fight value: attack and defence count 2 each, health 1 per 10, crit and dodge 10 each.
	/// </summary>
	public int Effective {
		// Health uses integer division: attack 100, defence 50, health 2405, crit 3, dodge 2 gives
		// 200+100+240+30+20 = 590.
		get { return AttackLevel * 2 + ProtectLevel * 2 + Health / 10 + Crit * 10 + Sidestep * 10; }
	}
}
