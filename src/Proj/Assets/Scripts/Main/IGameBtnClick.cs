/// <summary>
/// The table's buttons that the game state answers (UIGame's exit button).
/// </summary>
public interface IGameBtnClick
{
    void GoBlackLobby();
}
