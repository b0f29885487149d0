/// <summary>
/// 玩家设置:0音乐 1音效 2震动 3方言 4单击出牌 5大牌
/// </summary>
public interface IGameSetting
{
    /// <summary>
    /// 获取的是副本
    /// </summary>
    bool[] SettingBool { get; set; }

    bool UseLocalismVoice { get; }
}
