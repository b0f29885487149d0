/*
 * Stores six on/off player settings in PlayerPrefs under the keys "GameSetting0" to
 * "GameSetting5", where the suffix is the index into DEFAULTS. Each read falls back to DEFAULTS
 * when its key is missing, and SettingBool reads or writes the whole array with a single Save.
 */
using UnityEngine;

/// <summary>
/// 玩家设置,存于PlayerPrefs
/// </summary>
public class GameSetting : IGameSetting
{
    /// <summary>
    /// These are indices into DEFAULTS and key suffixes; indices 0 and 5 are reached only through
    /// SettingBool.
    /// </summary>
    const int SOUND_EFFECT = 1;
    const int SHAKE = 2;
    const int LOCALISM_VOICE = 3;
    const int CLICK_ON_PLAY = 4;

    /// <summary>
    /// 默认值:0音乐 1音效 2震动 3方言 4单击出牌 5大牌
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
            // Builds a new array on every read, so editing the result stores nothing until the
            // array is assigned back.
            bool[] values = new bool[DEFAULTS.Length];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = Get(i);
            }
            return values;
        }
        set
        {
            // Loops to DEFAULTS.Length, so the assigned array needs at least six entries, and any
            // entries after the sixth are ignored.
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
    /// 是否提供救济
    /// </summary>
    public bool IsJiuji
    {
        set
        {
            // Uses its own key, separate from the indexed settings.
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
