using UnityEngine;

/// <summary>
/// Keeps an int array in one string pref, comma separated.
/// </summary>
public class PrefsUtil {

	public static void SetArrayInt(string key, int[] values) {
		PlayerPrefs.SetString(key, string.Join(",", values));
	}

	/// <summary>
	/// An empty array when the key is missing or empty.
	/// </summary>
	public static int[] GetArrayInt(string key) {
		string text = PlayerPrefs.GetString(key);
		if (text == "") {
			return new int[0];
		}
		string[] parts = text.Split(',');
		int[] values = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++) {
			values[i] = int.Parse(parts[i]);
		}
		return values;
	}
}
