/*
 * Shows the round result, then loops back to a new GameStart. InitState clears NeedPay, collects
 * the opponents' icons, opens the result UI with Close as its callback, rotates the declarer and
 * closes the ting hint.
 */
using UnityEngine;
using System;

public class GameResult : GameStateBase
{
    IState state;
    public GameResult()
    {

    }

    public override IState NextState
    {
        get { return state; }
    }

    public override void InitState()
    {
        //钱不足时的标志位
        GameSave.NeedPay = 0;

        //其余玩家的头像
        int[] otherIconIDs = new int[3];
        int i = 0;
        // Copies the icons of seats 1 onward into a three-slot array, so it fits at most four
        // players.
        for (int n = 1; n < myMachine.gameInfo.playerInfos.Length; n++)
        {
            otherIconIDs[i] = myMachine.gameInfo.playerInfos[n].IconID;
            i++;
        }

        UIControl.ShowResult(new GameEvent(Close), myMachine.gameInfo.Bet, 0, myMachine.gameInfo.Action, otherIconIDs, myMachine.gameInfo.playerInfos[0].win);

        myMachine.gameInfo.ChangeDeclarerPlayer();


        /*******************关闭听牌提示*/
        LocalPlayerDecision.main.CloseListionToTingPai();

    }

    void Close()
    {
        Debug.Log("结算关闭状态");
        UIControl.CloseBtn();
        // state is set only here, so NextState stays null until the result window is closed.
        state = new GameStart();
        myMachine.ChangeState(this);
    }

    public override void ExitState()
    {
    }

    public override void UpdateState()
    {

    }
}
