/*
 * Dealing phase that starts at the declarer and goes seat by seat. Each turn copies the next slice
 * of tileWallArray at tileIndex into the seat's hand, advances tileIndex and asks
 * SceneControl.DealTiles to show it. DealNext is the callback: it updates the tile counter and
 * deals the next turn. When dealing ends, DealEnd advances. NextState gives GameChangeTree for
 * swap-three modes, GameRelinquishSuit for plain ones, and null otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 发牌状态（每人摸13张）
/// </summary>
public class GameDeal : GameStateBase
{
    int PlayerID;
    int dealRoundCount;

    public GameDeal()
    {

    }

    public override IState NextState
    {
        get
        {
            switch (myMachine.gameInfo.GameModel)
            {
                case GameModel.XueZhan:
                case GameModel.XueLiu:
                    return new GameRelinquishSuit();
                case GameModel.XueZhanChange3:
                case GameModel.XueLiuChange3:
                    return new GameChangeTree();
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// 进入发牌状态
    /// </summary>
    public override void InitState()
    {
        Debug.Log("进入发牌阶段----------------------------");
        PlayerID = myMachine.gameInfo.DeclarerPlayerID;
        dealRoundCount = 0;
        DealTileToPlayer();

    }
    
    /// <summary>
    /// 从牌墙摸牌并发给玩家。
    /// </summary>
    private void DealTileToPlayer()
    {
        // Rounds 0 to 2 deal 4 tiles per turn and round 3 deals 1, so each seat gets 4*3 + 1 = 13.
        int count = dealRoundCount < 3 ? 4 : 1;
        // GetRange throws ArgumentException if fewer than count tiles remain after tileIndex.
        int[] tiles = new List<int>(myMachine.gameInfo.tileWallArray).GetRange(myMachine.gameInfo.tileIndex, count).ToArray();

        myMachine.gameInfo.playerInfos[PlayerID].tilesHand.AddRange(tiles);
        myMachine.gameInfo.tileIndex += count;
        SceneControl.DealTiles(PlayerID, tiles, DealNext);
    }

    /// <summary>
    /// 循环发牌，每次发4张或1张。
    /// </summary>
    private void DealNext()
    {
        UIControl.SetTileCount(myMachine.gameInfo.RemainTileCount());
        
        PlayerID++;
        if (PlayerID >= 4) PlayerID = 0;
        //当回合数对应执行。
        if (PlayerID == myMachine.gameInfo.DeclarerPlayerID)
        {
            // The round counter rises each time the turn returns to the declarer. Example with
            // declarer 2: seats 2, 3, 0, 1 are dealt, then round 1 starts at 2. After round 3 the
            // counter reaches 4 and DealEnd runs.
            dealRoundCount++;
        }
        //发牌结束
        if (dealRoundCount > 3)
        {
            DealEnd();
        }
        else
        {
            DealTileToPlayer();
        }
    }
    /// <summary>
    /// 发牌结束
    /// </summary>
    private void DealEnd()
    {
        myMachine.gameInfo.cheat.UpdatePlayerNeed();
        myMachine.ChangeState(this);
    }
    public override void UpdateState()
    {

    }

    public override void ExitState()
    {

    }
}
