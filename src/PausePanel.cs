/*
 * Pause overlay for a level. It shows the sound toggle state from PlayerPrefs and lets the player
 * resume, quit to the map, or flip sound. The toggle writes both the "BgVoice" and "SoundVoice"
 * keys, and initVoiceSet then applies them to the music and effect managers and refreshes the
 * icon. Quitting records the level as failed before the map scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : MonoBehaviour {
    public Image voiceImg;
    public Sprite[] voiceSprites;

	void Start () {
		// A missing key reads as 0, so the icon shows voiceSprites[1] until sound has been turned
		// on once.
		if(PlayerPrefs.GetInt("BgVoice").Equals (1))
        {
            voiceImg.sprite = voiceSprites[0];
        }
        else
        {
            voiceImg.sprite = voiceSprites[1];
        }
	}

    public void btnQuitClick()
    {
        Singleton<GameSceneManager>.Instance.clearEffects();
        GamePayImpl.failLevel(Singleton<GameSceneManager>.Instance.currentLevelInfo.Id);
        PlayerPrefs.SetString("LastScene","FailScene");
        Application.LoadLevel("MapScene");
    }

	public void btnVoiceClick()
	{
		// Both keys follow the current "BgVoice" value, so this panel always switches music and
		// effects on or off together.
		if (PlayerPrefs.GetInt("BgVoice").Equals(1))
        {
            PlayerPrefs.SetInt("BgVoice", 0);
            PlayerPrefs.SetInt("SoundVoice", 0);
        }
        else
        {
            PlayerPrefs.SetInt("BgVoice", 1);
            PlayerPrefs.SetInt("SoundVoice", 1);
        }
        initVoiceSet();
	}

	private void initVoiceSet()
	{
		if(PlayerPrefs.GetInt("BgVoice") == 1)
        {
            // Each manager is checked for null, so a missing audio object only skips its own half
            // of the setting.
            if(AudioManager.getInstance()!=null)
            {
                AudioManager.getInstance().setAllowPlay(true);
                AudioManager.getInstance().Play(SoundInfo.getMusicName(2));
            }
        }
        else
        {
            if(AudioManager.getInstance()!=null)
            {
                AudioManager.getInstance().setAllowPlay(false);
                AudioManager.getInstance().Stop();
            }
						
        }

        if(PlayerPrefs.GetInt("SoundVoice")==1)
        {
            if(SoundManager.getInstance()!=null)
            {
                SoundManager.getInstance().setAllowPlay(true);
            }
        }
        else
        {
            if(SoundManager.getInstance()!=null)
            {
                SoundManager.getInstance().setAllowPlay(false);
                SoundManager.getInstance().Clean();
            }
        }

        if(PlayerPrefs.GetInt("BgVoice").Equals(1))
        {
            voiceImg.sprite = voiceSprites[0];
        }
        else
        {
            voiceImg.sprite = voiceSprites[1];
        }
	}

	public void btnGameClick()
	{
        Singleton<GameSceneManager>.Instance.pauseTime = false;
        Singleton<GamePrefabPoolManager>.Instance.spawnPool.Despawn(this.transform);
	}
}
