/// <summary>
/// Maps a sound id to its Resources path; 5 and unknown ids give null.
/// </summary>
public class SoundInfo {

	public static string getMusicName (int id) {
		switch (id) {
		case 1: return "Sound/map_music";
		case 2: return "Sound/game_music";
		case 3: return "Sound/tip";
		case 4: return "Sound/button";
		case 6: return "Sound/lottery";
		}
		return null;
	}
}
