/// <summary>
/// Numeric ids for SoundInfo.getMusicName; 4 is the button sound.
/// </summary>
public class FileType {

	public const int SOUND_BUTTON = 4;
}
