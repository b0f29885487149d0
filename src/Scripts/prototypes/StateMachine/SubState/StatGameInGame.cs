/*
 * Playing phase of the main game machine. InitState calls gameInfo.cheat.UpdatePlayerNeed and
 * creates a PlayTileStateMachine, and every UpdateState runs that machine's Update. When the
 * sub-machine invokes onFinish, GameDone clears LocalPlayerView's IsPlaying and ends this phase,
 * whose NextState is GameResult.
 */
using UnityEngine;

/// <summary>
/// 游戏中状态
/// 
/// </summary>
public class GameInGame : GameStateBase
{

    private PlayTileStateMachine subStateMachine;

    public GameInGame()
    {

    }

    /// <summary>
    /// 跳转结算状态
    /// </summary>
    public override IState NextState
    {
        get { return new GameResult(); }
    }
    /// <summary>
    /// 初始化游戏中状态
    /// </summary>
    public override void InitState()
    {
        Debug.Log("游戏中状态----------------------------");
        myMachine.gameInfo.cheat.UpdatePlayerNeed();
        subStateMachine = new PlayTileStateMachine(UIControl , myMachine.gameInfo);
        subStateMachine.onFinish = GameDone;
    }
    /// <summary>
    /// 游戏结束
    /// </summary>
    private void GameDone()
    {
        LocalPlayerView.main.IsPlaying = false;
        myMachine.ChangeState(this);
    }

    public override void ExitState()
    {

    }

    public override void UpdateState()
    {
        subStateMachine.Update();
    }
}
