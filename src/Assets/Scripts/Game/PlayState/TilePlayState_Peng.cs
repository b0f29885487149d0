/*
 * Carries out a claimed peng: the claiming player takes the turn, the discard is pulled from the
 * pile and joined with matching hand tiles into a shown meld, and an animation plays. When the
 * animation finishes, PengFinish asks that player's decision source for a discard and passes this
 * state in, and SetPlayerDiscard then moves to TilePlayState_Discard. The other decision callbacks
 * do nothing in this state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class TilePlayState_Peng : ATilePlayState_Base, IGameSetDecision
{

    IState next;

    int tileID;
    int player;

    public TilePlayState_Peng(int tileID, int player)
    {
        this.tileID = tileID;
        this.player = player;
    }

    public override IState NextState
    {
        get { return next; }
    }

    public override void ExitState()
    {

    }

    public override void InitState(IState lastState)
    {
        this.StateMachine.ChangePlayerRight(player);
        this.StateMachine.gameInfo.tilesDiscard.Remove(tileID); 

        SceneControl.SceneEffect.Hide(SceneEffect.Type.ZhiShi);
        List<int> peng = new List<int>();
        peng.Add(tileID);
        Tile realTile = TileTool.GetTile(tileID);
        // i advances only on a non-match, because Remove shifts the next tile into slot i; the
        // loop stops once the meld holds 3 tiles or the hand runs out.
        for (int i = 0; i < StateMachine.CurrentPlayer.tilesHand.Count; )
        {

            int h = StateMachine.CurrentPlayer.tilesHand[i];
            // Tiles match by type and number, not by ID.
            if (TileTool.GetTileType(h) == realTile.Type && TileTool.GetTileNumber(h) == realTile.TypeID)
            {
                peng.Add(h);
                StateMachine.CurrentPlayer.tilesHand.Remove(h);
                if (peng.Count > 2)
                {
                    break;
                }
            }
            else
            {
                i++;
            }
        }
        StateMachine.CurrentPlayer.tilesShow.Add(peng.ToArray());
        SceneControl.PengTile(this.StateMachine.PlayerID, peng.ToArray(), PengFinish);
        UIControl.UI_Players[this.StateMachine.PlayerID].EffectPeng();

        LocalPlayerDecision.main.ShowTingPai();
    }

    public void SetPlayerAnGang(int playerID, int[] tiles, bool decision)
    {
    }

    public void SetPlayerChi(int player, int[] tilesChi, bool decision)
    {
    }

    public void SetPlayerDiscard(int playerID, int tileID)
    {
        // A discard from anyone other than the current player is ignored.
        if (playerID == this.StateMachine.PlayerID)
        {
            Debug.Log("玩家 " + playerID + " 计划弃牌" + tileID);
            next = new TilePlayState_Discard(tileID);
            StateMachine.ChangeState(this);
        }
    }

    public void SetPlayerGang(int player, int[] tiles, bool decision)
    {
    }

    public void SetPlayerHu(int player, bool decision)
    {
    }

    public void SetPlayerMingGang(int player, int[] tiles, bool decision)
    {
    }

    public void SetPlayerPeng(int player, bool decision)
    {
    }

    public override void UpdateState()
    {
        
    }

    void PengFinish()
    {
        this.StateMachine.CurrentPlayer.playerDecision.GetPlayerDiscard(this);
    }   
}
