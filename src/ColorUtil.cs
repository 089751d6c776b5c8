/*
 * Fixed colors, including one per item quality.
 */
using UnityEngine;

public class ColorUtil {

	public static Color _red = new Color (1, 0, 0, 1);
	public static Color _waite = new Color (1, 1, 1, 1);

	// 品质 2白 3绿 4蓝 5紫 6金
	private static Color[] qualityColors = {
		new Color (1, 1, 1, 1),
		new Color (0, 1, 0, 1),
		new Color (0, 0.5f, 1, 1),
		new Color (0.7f, 0.2f, 1, 1),
		new Color (1, 0.8f, 0, 1)
	};

	/// <summary>
	/// Valid qualities are 2 to 6; for example, 4 gives index 2, the blue entry.
	/// </summary>
	public static Color getQualityColor (int quality) {
		return qualityColors [quality - 2];
	}
}
