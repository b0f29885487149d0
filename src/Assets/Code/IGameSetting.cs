/// <summary>
/// The player's switches: 0 music, 1 sound effects, 2 vibration, 3 dialect voice, 4 one-tap discard, 5 large tiles.
/// </summary>
public interface IGameSetting
{
    /// <summary>
    /// Get gives a copy; set keeps all six.
    /// </summary>
    bool[] SettingBool { get; set; }

    bool UseLocalismVoice { get; }
}
