/*
 * Round setup phase. It charges the entry fee, refreshes each seat's UI, then calls
 * SceneControl.InitNewRound with tileWallArray and DeclarerPlayerID. PutTilesFinish is the
 * completion callback and advances to GameDeal. After the fee, GameSave.NeedPay is set to a
 * quarter of seat 0's remaining balance, rounded, for example 2500 from 10000. StateLobby.OpenUI
 * deducts that amount from GameSave.WinPoint if it is still set when the lobby opens.
 */
using UnityEngine;
/// <summary>
/// 码牌状态
/// </summary>
public class GamePutTiles : GameStateBase
{

    public GamePutTiles()
    {
    }

    public override IState NextState
    {
        get
        {
            return new GameDeal();
        }
    }

    /// <summary>
    /// 初始码牌状态
    /// </summary>
    public override void InitState()
    {
        Debug.Log("码牌状态");
        UI_Message.ShowFlowMessage("本场门票消耗" + myMachine.gameInfo.Bet + "金币");        
        UIControl.PlayerList.SetActive(true);
        SceneControl.SetEast(myMachine.gameInfo.EastPlayer);
        LocalPlayerView.main.IsPlaying = true;
        // gameInfo.NewRound runs before RemainTileCount and tileWallArray are read further down.
        myMachine.gameInfo.NewRound();
        UIControl.NewRound();
        for (int i = 0; i < myMachine.gameInfo.playerInfos.Length; i++)
        {
            // The fee is subtracted from every seat with no lower bound. Only seat 0's loss is
            // recorded in GameWinRateRecord.
            myMachine.gameInfo.playerInfos[i].WinPoint -= myMachine.gameInfo.Bet;
            if (i == 0)
            {
                GameWinRateRecord.Instance.RecordWinRate(-myMachine.gameInfo.Bet);
            }

            SceneControl.SetPlayerGender(i, myMachine.gameInfo.playerInfos[i].playerGender);
            UIControl.UI_Players[i].SetWinPoint(myMachine.gameInfo.playerInfos[i].WinPoint);
            UIControl.UI_Players[i].SetIcon(myMachine.gameInfo.playerInfos[i].IconID);
        }
        //中途退出时玩家一需扣除的金币
        GameSave.NeedPay = Mathf.RoundToInt(myMachine.gameInfo.playerInfos[0].WinPoint * 0.25f);
        UIControl.SetTileCount(myMachine.gameInfo.RemainTileCount());
        SceneControl.InitNewRound(myMachine.gameInfo.tileWallArray, myMachine.gameInfo.DeclarerPlayerID, PutTilesFinish);

    }
    /// <summary>
    /// 码牌结束，主流程状态切换至发牌状态
    /// </summary>
    private void PutTilesFinish()
    {
        myMachine.ChangeState(this);
    }
    public override void ExitState()
    {

    }

    public override void UpdateState()
    {

    }
}
