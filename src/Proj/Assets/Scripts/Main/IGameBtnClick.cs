/// <summary>
/// 牌桌按钮点击
/// </summary>
public interface IGameBtnClick
{
    void GoBlackLobby();
}
