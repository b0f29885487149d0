using UnityEngine;

/// <summary>
/// The player's switches, kept in PlayerPrefs.
/// </summary>
public class GameSetting : IGameSetting
{
    const int SOUND_EFFECT = 1;
    const int SHAKE = 2;
    const int LOCALISM_VOICE = 3;
    const int CLICK_ON_PLAY = 4;

    /// <summary>
    /// Switches 0 music, 1 sound effects, 2 vibration, 3 dialect voice, 4 one-tap discard, 5 large tiles, as a new player
    /// finds them: music, sound effects, vibration and dialect voice on; one-tap discard and large tiles off.
    /// </summary>
    static readonly bool[] DEFAULTS = { true, true, true, true, false, false };

    static GameSetting instance;
    public static GameSetting Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameSetting();
            }
            return instance;
        }
    }

    public bool[] SettingBool
    {
        get
        {
            bool[] values = new bool[DEFAULTS.Length];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = Get(i);
            }
            return values;
        }
        set
        {
            for (int i = 0; i < DEFAULTS.Length; i++)
            {
                PlayerPrefs.SetInt("GameSetting" + i, value[i] ? 1 : 0);
            }
            PlayerPrefs.Save();
        }
    }

    public bool SoundEffect { get { return Get(SOUND_EFFECT); } }

    public bool Shake { get { return Get(SHAKE); } }

    public bool UseLocalismVoice { get { return Get(LOCALISM_VOICE); } }

    public bool ClickOnplay { get { return Get(CLICK_ON_PLAY); } }

    /// <summary>
    /// Relief (救济) offered; the weal screen turns it off when the player takes relief through a video.
    /// </summary>
    public bool IsJiuji
    {
        get { return !PlayerPrefs.HasKey("IsJiuji") || PlayerPrefs.GetInt("IsJiuji") == 1; }
        set
        {
            PlayerPrefs.SetInt("IsJiuji", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    bool Get(int index)
    {
        string key = "GameSetting" + index;
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) == 1 : DEFAULTS[index];
    }
}
