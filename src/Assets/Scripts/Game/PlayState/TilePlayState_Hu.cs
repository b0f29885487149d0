/*
 * Resolves a winning hand, either self-drawn by one player or claimed off a discard by one or more
 * players. A static factory builds the state with the winner list, the tile and the zimo,
 * gangshangkai and qiangGang flags. InitState then marks the winners, scores each hand through
 * winType.GetPower_All, settles points through WinWinPoint, logs a Hu action and starts one win
 * animation per winner. Each animation calls HuRespond when it is done; once every winner has
 * answered, HuFinish either ends the game through onFinish or passes the turn on and switches to
 * TilePlayState_Dual.
 */
using UnityEngine;
using System.Collections.Generic;

public class TilePlayState_Hu:ATilePlayState_Base
{

    /// <summary>
    /// 自摸
    /// </summary>
    public bool zimo;
    /// <summary>
    /// 杠上开花
    /// </summary>
    public bool gangshangkai;
    /// <summary>
    /// 抢杠胡
    /// </summary>
    public bool qiangGang;
  

    /// <summary>
    /// The winning tile; it stays -1 when the state is built with the public constructor instead of
    /// a factory.
    /// </summary>
    public int tileID=-1;
    /// <summary>
    /// 胡的玩家
    /// </summary>
    public List<int> playerIDs = new List<int>();

    public TilePlayState_Hu() { }

    /// <summary>
    /// 自摸
    /// </summary>
    /// <param name="playerID"></param>
    /// <param name="tileID"></param>
    /// <returns></returns>
    public static TilePlayState_Hu Hu_ZiMo(int playerID,int tileID)
    {
        // Only zimo is set, so InitState takes the self-draw branch with no extra behavior.
        TilePlayState_Hu state = new TilePlayState_Hu ();
        state.playerIDs.Add(playerID);
        state.tileID = tileID;
        state.zimo = true;
        return state;
    }
    /// <summary>
    /// 杠上开花
    /// </summary>
    /// <param name="playerID"></param>
    /// <param name="tileID"></param>
    /// <returns></returns>
    public static TilePlayState_Hu Hu_ZiMo_GangShangKaiHua(int playerID, int tileID)
    {
        // Both zimo and gangshangkai are set, so InitState adds ZiMoGangKai to the behavior list
        // and plays the kong animation.
        TilePlayState_Hu state = new TilePlayState_Hu();
        state.zimo = true;        
        state.playerIDs.Add(playerID);
        state.gangshangkai = true;
        state.tileID = tileID;
        return state;
    }

    /// <summary>
    /// 点炮
    /// </summary>
    /// <param name="playerIDs"></param>
    /// <param name="tileID"></param>
    /// <returns></returns>
    public static TilePlayState_Hu Hu_DianPao(int[] playerIDs, int tileID)
    {
        // zimo stays false, which sends InitState down the discard branch; several IDs mean
        // several winners on one tile.
        TilePlayState_Hu state = new TilePlayState_Hu();
        state.zimo = false;
        state.playerIDs.AddRange(playerIDs);
        state.tileID = tileID;

        return state;
    }

    /// <summary>
    /// 点炮 杠上炮
    /// </summary>
    /// <param name="playerIDs"></param>
    /// <param name="tileID"></param>
    /// <returns></returns>
    public static TilePlayState_Hu Hu_DianPao_GangShangPao(int[] playerIDs, int tileID)
    {
        // Reuses the gangshangkai flag; in the discard branch it is scored as
        // OtherPlayer_GangShangPao rather than ZiMoGangKai.
        TilePlayState_Hu state = new TilePlayState_Hu();
        state.zimo = false;
        state.playerIDs.AddRange(playerIDs);
        state.gangshangkai = true;
        state.tileID = tileID;
        return state;
    }

    /// <summary>
    /// 抢杠胡
    /// </summary>
    /// <param name="playerIDs"></param>
    /// <param name="tileID"></param>
    /// <returns></returns>
    public static TilePlayState_Hu Hu_DianPao_QiangGang(int[] playerIDs, int tileID)
    {
        // The discard branch checks qiangGang before gangshangkai, so if both were set only
        // OtherPlayer_QiangGang would be scored.
        TilePlayState_Hu state = new TilePlayState_Hu();
        state.zimo = false;
        state.playerIDs.AddRange(playerIDs);
        state.qiangGang = true;
        state.tileID = tileID;
        return state;
    }
    /// <summary>
    /// Null until HuFinish picks TilePlayState_Dual; the state machine reads it through NextState
    /// when ChangeState is called.
    /// </summary>
    IState next;
    public override IState NextState
    {
        get { return next; }
    }

    public override void ExitState()
    {
        
    }

    public override void InitState(IState lastState)
    {
        // More than one winner on a single discard plays the multi-win effect.
        if(playerIDs.Count>1)
        
        {
            UIControl.Effect.YiPaoDuoXiang();         
            
        }
        
        // Cleared so that answers from an earlier use of this object do not count toward
        // HuRespond's check.
        waitRespond.Clear();
        Dictionary<int, long> win;

        TilesPowerCalculation power;

        Dictionary<int, TilesPowerCalculation> powers = new Dictionary<int, TilesPowerCalculation>();
      // The winning tile is recorded before either branch runs, for self-draw and discard wins
      // alike.
      this.  StateMachine . gameInfo . tilesWin . Add(tileID);
        if (zimo)
        {
            int winID = playerIDs[0];
            UIControl.UI_Players[winID].EffectHu();
            this.StateMachine.gameInfo.playerInfos[winID].win = true;

            // Copied before the tile is removed below, so for a self-draw the scoring hand still
            // holds the drawn tile.
            List<int> hands = new List<int>(this.StateMachine.gameInfo.playerInfos[winID].tilesHand.ToArray());
            List<int[]> show = new List<int[]>(this.StateMachine.gameInfo.playerInfos[winID].tilesShow.ToArray());
            // Exposed and added kongs are counted together; concealed kongs are counted
            // separately.
            int mingGangCount = this.StateMachine.gameInfo.GetMingGang(winID).Count+this.StateMachine.gameInfo.GetBuGang(winID).Count;
            int anGangCount = this.StateMachine.gameInfo.GetAnGang(winID).Count;
            PlayTile_Special_Timing timing = PlayTile_Special_Timing.None;
            List<PlayTile_Player_behavior> behavior = new List<PlayTile_Player_behavior>();
            //胡牌
            this.StateMachine.gameInfo.playerInfos[winID].tilesHand.Remove(tileID);
            behavior.Add(PlayTile_Player_behavior.ZiMo);//胡牌行为
       

            //摸的最后一张牌=海底捞 胡牌 
            if (this.StateMachine.gameInfo.RemainTileCount() <= 0)
            { 
                // An empty wall makes this a last-tile win, and its animation starts here, so the
                // branches below skip their own.
                timing = PlayTile_Special_Timing.HaiDiLao;
                SceneControl.HuHaiDiLaoYue(winID, tileID, HuRespond);
            }
            // 天胡地和
            else if (this.StateMachine.gameInfo.tileIndex <= 56)
            {
                // TianHu and DiHu both require that none of the four players has any meld on the
                // table.
                int meldCount = 0;
                for (int i = 0; i < 4; i++)
                {
                    meldCount += this.StateMachine.gameInfo.playerInfos[i].tilesShow.Count;

                }
                if (meldCount == 0)
                {
                    // The declarer qualifies with tileIndex at most 53, and any other player with
                    // DualCount at most 1; otherwise timing stays None.
                    if (winID == this.StateMachine.gameInfo.DeclarerPlayerID && this.StateMachine.gameInfo.tileIndex <= 53)
                    {
                        timing = PlayTile_Special_Timing.TianHu;
                    }
                    else if (winID != this.StateMachine.gameInfo.DeclarerPlayerID && this.StateMachine.gameInfo.playerInfos[winID].DualCount <= 1)
                    {
                        timing = PlayTile_Special_Timing.DiHu;
                    }
                }
            }

            if (gangshangkai)
            {
                behavior.Add(PlayTile_Player_behavior.ZiMoGangKai);
                UIControl.Effect.GangShangKaiHua();

                //播放自摸杠上开花动作,海底捞月已播放
                if (timing != PlayTile_Special_Timing.HaiDiLao)
                    SceneControl.HuGangShangKaiHua(playerIDs[0], tileID, HuRespond);
            }
            else if (timing != PlayTile_Special_Timing.HaiDiLao)
            {   //播放自摸动作
                // Exactly one of the three animations runs for a self-draw, and each one calls
                // HuRespond when it finishes, so HuFinish is reached once.
                SceneControl.HuZhiMoTile(winID, tileID, HuRespond);
            }

            power = this.StateMachine.gameInfo.winType.GetPower_All(hands, show, behavior, timing, mingGangCount, anGangCount);
            // Only player 0 gains experience equal to the hand power, plus roughly a one-in-ten
            // chance (Random.value above 0.9) of a free lucky draw.
            if (winID == 0)
            {
                  //2.幸运抽奖机会
                   if(UnityEngine.Random.value>0.9f)
                  {
                      GameSave.FreeLuckDraw++;
                      UI_Message.ShowFlowMessage("喜从天降！\n获得一次幸运抽奖机会。");
                  }
                GameSave.Exp += power.Power;
            }

            // Every other player still allowed to play pays; for example, winner 2 with players 0,
            // 1 and 3 active gives losers [0, 1, 3].
            List<int> loserIDs = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                if (i != winID && this.StateMachine.CanPlay(i))
                {
                    loserIDs.Add(i);
                }
            }
            win = this.StateMachine.WinWinPoint(playerIDs[0], loserIDs.ToArray(), power.Power);
            powers.Add(playerIDs[0], power);
        }
        else
        {
            if (playerIDs.Count>1)
            {
                UIControl.Effect.YiPaoDuoXiang();
            }

            // Points per winner, passed together to WinWinPoint along with StateMachine.PlayerID,
            // the player whose turn it is.
            Dictionary<int, int> winpower = new Dictionary<int, int>();
            for (int i = 0; i < playerIDs.Count; i++)
            {
                int currentID = playerIDs[i];
                 this.StateMachine.gameInfo.playerInfos[currentID].win = true;

                List<int> hands = new List<int>(this.StateMachine.gameInfo.playerInfos[currentID].tilesHand.ToArray());
                List<int[]> show = new List<int[]>(this.StateMachine.gameInfo.playerInfos[currentID].tilesShow.ToArray());
                // A claimed discard is not in the winner's hand, so it is added to the scoring
                // copy.
                hands.Add(tileID);
                int mingGangCount = this.StateMachine.gameInfo.GetMingGang(currentID).Count  +this.StateMachine.gameInfo.GetBuGang(currentID).Count;
                int anGangCount = this.StateMachine.gameInfo.GetAnGang(currentID).Count;


                PlayTile_Special_Timing timing = PlayTile_Special_Timing.None;
                List<PlayTile_Player_behavior> behavior = new List<PlayTile_Player_behavior>();
                if (qiangGang)
                {
                    behavior.Add(PlayTile_Player_behavior.OtherPlayer_QiangGang);
                }
                else if (gangshangkai)
                {
                    behavior.Add(PlayTile_Player_behavior.OtherPlayer_GangShangPao);
                }

                // Timing is always None here, so TianHu, DiHu and HaiDiLao never apply to discard
                // wins.
                power = this.StateMachine.gameInfo.winType.GetPower_All(hands, show, behavior, timing, mingGangCount, anGangCount);
                powers.Add(currentID, power);
                //1.经验值、幸运抽奖
                //只有自己胡牌才会有
                if (currentID == 0)
                {

                    //2.幸运抽奖机会
                    if (UnityEngine.Random.value > 0.7f)
                    {
                        // Reached with probability about 0.3 (Random.value above 0.7), three times
                        // the self-draw chance.
                        GameSave.FreeLuckDraw++;
                        UI_Message.ShowFlowMessage("获得一次幸运抽奖机会。");
                    }

                    GameSave.Exp += power.Power;
                                       
                }
                UIControl . UI_Players[currentID].EffectHu();
                this.StateMachine.gameInfo.playerInfos[currentID] .tilesHand.Remove(tileID);
                // The claimed tile leaves the discard pile so it is not shown in two places.
                this.StateMachine.gameInfo.tilesDiscard.Remove(tileID);
                // The last argument is false for the first winner and true for every later winner
                // of the same tile.
                SceneControl.HuDianPaoTile(currentID, tileID, HuRespond, i > 0);
                winpower.Add(currentID, power.Power);
                
            }
            win = this.StateMachine.WinWinPoint(winpower, this.StateMachine.PlayerID);
        }
        // Player 0's net change, when there is one, is recorded for the win-rate statistics.
        if (win.ContainsKey(0))
        {
            GameWinRateRecord.Instance.RecordWinRate(win[0]);
        }

        // The action log receives the per-winner powers together with the point result.
        this.StateMachine.gameInfo.Action.Add(
            PlayerGameAction_Hu.Hu(powers, win));
        LocalPlayerDecision.main.ShowTingPai();
        Debug.Log("胡牌");
    }
    /// <summary>
    /// 用于动作消息提示及牌桌的更新
    /// </summary>
    List<int> waitRespond = new List<int>();
    /// <summary>
    /// Passed as the callback to each win animation; HuFinish runs once every ID in playerIDs
    /// appears in waitRespond, and a player who answers twice is simply listed twice.
    /// </summary>
    void HuRespond(int playerID)
    {
        waitRespond . Add(playerID);
      bool allResponded=true;
        foreach(int i in playerIDs)
        {
            if (!waitRespond.Contains(i))
            {
                allResponded = false;
                break;
            }
        }
       if(allResponded)
        {
            HuFinish();
        }
    }

    /// <summary>
    /// Searches the seats below the current player, wrapping around, for the nearest winner; with
    /// current player 2 and winners {0, 3} it tries 1, then 0, and stops at 0. On a self-draw the
    /// winner is the current player, found on the fourth try (current 1: 1-1-3 = -3, +4 = 1).
    /// </summary>
    void HuFinish()
    {
        //计算下个位置若为可以胡的玩家，则继续胡，否则玩家可以开始摸牌了
        int currentPlayer = this.StateMachine.PlayerID;
        //从玩家位置开始，向上找，第一个有胡牌的玩家
        for (int i = 0; i < 4; i++)
        {
            int lastPlayer = currentPlayer - 1 - i;
            if (lastPlayer < 0)
            {
                lastPlayer += 4;
            }
            if (playerIDs.Contains(lastPlayer))
            {
                currentPlayer = lastPlayer;
                break;
            }
        }

       
        // A finished game ends through onFinish without passing the turn on.
        if (StateMachine.GameOver == true)
        {
            if (this.StateMachine.onFinish != null)
                this.StateMachine.onFinish();
        }
        else
        {
            // A result equal to the winner's own seat is treated as nobody else left to play, and
            // the round ends through onFinish.
            int nextplayer = this.StateMachine.NextAvailablePlayer(currentPlayer);
            if (nextplayer != currentPlayer)
            {           
                //换人出牌                
                this.StateMachine.ChangePlayerRight(nextplayer);
                // next has to be set before ChangeState, which reads it through NextState.
                next = new TilePlayState_Dual();
                StateMachine.ChangeState(this);
            }
            else
            {
                if (this.StateMachine.onFinish != null)
                    this.StateMachine.onFinish();
                //牌局结束
            }
        }
    }
    public override void UpdateState()
    {
    }
}
