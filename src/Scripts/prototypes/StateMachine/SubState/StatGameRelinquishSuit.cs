/*
 * Blank-type phase. InitState sorts every hand by all tile types and asks each player's
 * playerDecision for a blank type, passing this state as the callback. Each SetPlayerBlankType
 * call records that seat's choice and re-sorts its hand. When all four seats have answered,
 * GoToPlay shows every blank on the UI and advances to GameInGame.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 定缺一门状态
/// </summary>
public class GameRelinquishSuit : GameStateBase , IGameSetDecisionBlankType
{
    /// <summary>
    /// One flag per seat, recreated in each InitState.
    /// </summary>
    private bool[] playerDecisioned;
    public GameRelinquishSuit()
    {

    }
    /// <summary>
    /// 该状态跳转在游戏中状态
    /// </summary>
    public override IState NextState
    {
        get
        {
            return new GameInGame();
        }
    }

    /// <summary>
    /// 初始化定缺一门状态
    /// </summary>
    public override void InitState()
    {
        Debug.Log("放弃一门");
        playerDecisioned = new bool[4];
        for (int i = 0; i < 4; i++)
        {
            SceneControl.TileSort(i, TileTool.AllTileType());
            myMachine.gameInfo.playerInfos[i].playerDecision.GetPlayerBlankType(this);
        }

    }
    /// <summary>
    /// 进入游戏状态
    /// </summary>
    private void GoToPlay()
    {
        for (int i = 0; i < 4; i++)
        {
            UIControl.UI_Players[i].SetBlank(myMachine.gameInfo.playerInfos[i].blankTileType);
        }
        myMachine.ChangeState(this);
    }
    
    public override void ExitState()
    {

    }

    public override void UpdateState()
    {

    }

    /// <summary>
    /// 设置玩家定缺的牌种
    /// </summary>
    /// <param name="player"></param>
    /// <param name="type"></param>
    void IGameSetDecisionBlankType.SetPlayerBlankType(int player, TileType type)
    {
        playerDecisioned[player] = true;
        myMachine.gameInfo.playerInfos[player].blankTileType = type;
        List<TileType> tileOrder = new List<TileType>(TileTool.AllTileType());
        // The chosen type moves to the end of the sort order: A, B, C with B chosen becomes A, C,
        // B. It is also passed alone as TileSort's third argument.
        if (tileOrder.Contains(type))
        {
            tileOrder.Remove(type);
            tileOrder.Add(type);
        }
        SceneControl.TileSort(player, tileOrder.ToArray(), new TileType[] { type });
        // over stays true only if every seat's flag is set. Because these are flags rather than a
        // count, repeated answers from one seat cannot end the phase early.
        bool over = true;
        for (int i = 0; i < playerDecisioned.Length; i++)
        {
            over = (playerDecisioned[i] && over);
            if (!over) break;
        }
        if (over)
        {
            GoToPlay();
        }
    }
}
