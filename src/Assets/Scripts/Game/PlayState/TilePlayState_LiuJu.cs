/*
 * Settles a hand that ends without a winner by running its payouts in a fixed order from
 * UpdateState: TuiShui for each of the four seats in turn, then ChaHuaZhu once, then ChaDaJiao
 * once, then onFinish. A step that returns true resets the timer, so the next step waits more than
 * 1.1 seconds; a step that returns false lets the next step run on the following frame. ChaHuaZhu
 * fills loserHuaZhu, which ChaDaJiao uses to leave those players out, so the two checks must run
 * in this order. NextState is null, so ChangeState never leaves this state, and the game ends only
 * through onFinish.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TilePlayState_LiuJu : ATilePlayState_Base
{
    public TilePlayState_LiuJu() { }
    public override IState NextState
    {
        get { return null; }
    }

    public override void ExitState()
    {
    }

    /// <summary>
    /// Starts above the 1.1-second threshold so the first UpdateState call acts at once.
    /// </summary>
    float timeCount = 2;
    /// <summary>
    /// The seat whose TuiShui turn comes next, running from 0 to 3.
    /// </summary>
    int tuiShuiPlayer = 0;
    bool mTuiShui;
    bool mChaHuaZhu;
    bool mChaDaJiao;
    bool liujv = false ;
    bool MChaDaJiao = false;

    bool MChaHuaZhu = false ;
    /// <summary>
    /// Filled by ChaHuaZhu and read by ChaDaJiao; nothing in this class clears it.
    /// </summary>
    List<int> loserHuaZhu = new List<int>();
    /// <summary>
    /// Seats that have not won and have WinPoint at or below zero; ChaHuaZhu skips them entirely,
    /// and ChaDaJiao skips them only as winners.
    /// </summary>
    List<int> trueLose = new List<int>();

    public override void InitState(IState lastState)
    {
        mChaDaJiao = false;
        mChaHuaZhu = false;
        mChaHuaZhu = false;
         MChaHuaZhu = false;
         MChaDaJiao = false;


        // trueLose is built once here, so later changes to WinPoint during this state do not move
        // anyone in or out of it.
        for (int i=0;i<StateMachine.gameInfo .playerInfos.Length;i++)
        {
            if((!StateMachine.gameInfo.playerInfos[i].win   )&& (StateMachine.gameInfo.playerInfos[i].WinPoint  <=0))
            {
                trueLose.Add(i);
            }
        }
    }

    /// <summary>
    /// 退税
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    bool TuiShui(int i)
    {
        // Only a seat that did not win and has WinPoint above zero can have its kong gains
        // reversed.
        if ((this.StateMachine.gameInfo.playerInfos[i].WinPoint > 0)&&(!StateMachine .gameInfo .playerInfos[i].win ))
        {
            Debug.Log("退税");
            Dictionary<int, long> tuiPoints = new Dictionary<int, long>();
            // payTui stays true only when the hand holds no tile of blankTileType and GetHuList
            // finds at least one waiting tile; in every other case the kong points are handed
            // back.
            bool payTui = true;
            //玩家最后未打出过任何花色牌，则视为胡牌
            foreach(int t in StateMachine.gameInfo.playerInfos[i].tilesHand)
            {
                if(TileTool .GetTileType (t)== StateMachine.gameInfo.playerInfos[i].blankTileType)
                {
                    payTui = false;
                    break;
                }
            }
            //不是花猪
            if(payTui)
            {//只要满足缺一门则是胡牌
                List<int> huList = StateMachine.gameInfo.rule .GetHuList (StateMachine.gameInfo .playerInfos [i ].tilesHand.ToArray()); 
                payTui = (huList != null && huList.Count > 0);
            }
            //玩家杠过牌，需要赔偿
            if (!payTui)
            {
                // All three kinds of kong are gathered, and each lookup is checked for null.
                List<PlayerGameAction_Gang> gangs = new List<PlayerGameAction_Gang>();
                if (StateMachine.gameInfo.GetAnGang(i) != null)
                {
                    gangs.AddRange(StateMachine.gameInfo.GetAnGang(i));
                }
                if (StateMachine.gameInfo.GetMingGang(i) != null)
                {
                    gangs.AddRange (StateMachine.gameInfo.GetMingGang(i));                  
                }
                if (StateMachine.gameInfo.GetBuGang(i) != null)
                {
                    gangs.AddRange (StateMachine.gameInfo.GetBuGang(i));
                }

                if (gangs != null && gangs.Count != 0)
                {    
                    foreach (PlayerGameAction_Gang gang in gangs)
                    {
                        // Each kong's point changes are negated and summed per player; a kong that
                        // gave seat i +6 and took -3 from two others yields i -6 and +3 for each
                        // of the two.
                        Dictionary<int, long> changes = gang.GetPointChange();
                        foreach (int id in changes.Keys)
                        {
                            if (!tuiPoints.ContainsKey(id))
                            {
                                tuiPoints.Add(id, 0);
                            }
                            tuiPoints [id]+= -changes[id];
                        }
                    }

                    Debug.Log(" y退税输"+i );
                            // The marker is set to alpha 0 before it is activated and its tween is
                            // started.
                            UIControl.UITuiShui[i].gameObject.GetComponent<UISprite>().alpha = 0;
              UIControl.UITuiShui [i ].gameObject .SetActive (true );
              UIControl.UITuiShui [i ].GetComponent<UI_tweenDeleg>().TweenDelegate();
                    Dictionary<int, long> result = this.StateMachine.WinWinPoint(tuiPoints);
                    StateMachine.gameInfo.Action.Add(PlayerGameAction_TuiShui.TuiShui(result));
                    //金币统计
                    if (result.ContainsKey(0))
                    {
                        GameWinRateRecord.Instance.RecordWinRate(result[0]);

                    }                  
                    // Returns true only when a payout happened, which makes UpdateState wait
                    // before the next seat.
                    return true;
                }
            }
        }
        // Winners, seats with WinPoint at or below zero, seats that pass the payTui test and seats
        // with no kong all end here.
        return false;
    }
    /// <summary>
    /// 查大叫
    /// </summary>
    /// <returns></returns>
    bool ChaDaJiao()
    {
        
        //存储大叫玩家
        List<int> loserID = new List<int>();
        //存储赢钱玩家
        Dictionary<int, TilesPowerCalculation> WinDaJiao = new Dictionary<int, TilesPowerCalculation>();
        //胡牌组list
        List<int> huList = new List<int>();
        // Losers are non-winners with WinPoint above zero who are not in loserHuaZhu and whose
        // hand has no waiting tile; trueLose is not checked in this loop.
        for (int i = 0; i < 4; i++)
        {
            //判断是否太叫玩家和花猪玩家
            if (this.StateMachine.gameInfo.playerInfos[i].WinPoint > 0 && (!StateMachine.gameInfo.playerInfos[i].win) && (!loserHuaZhu.Contains(i)))
            {
                huList = StateMachine.gameInfo.rule.GetHuList(StateMachine.gameInfo.playerInfos[i].tilesHand.ToArray());
                if (huList == null || huList.Count == 0)
                {
                    loserID.Add(i);
                    Debug.Log("大叫输" + i);
                }
            }
        }
        for (int i = 0; i < 4; i++)
        {
            // Winners must also be outside trueLose and have at least one waiting tile.
            if (StateMachine.gameInfo.playerInfos[i].WinPoint > 0 && (!StateMachine.gameInfo.playerInfos[i].win) && (!trueLose.Contains(i)) && (!loserHuaZhu.Contains(i)))
            {
                int currentID = i;
                huList = StateMachine.gameInfo.rule.GetHuList(StateMachine.gameInfo.playerInfos[i].tilesHand.ToArray());
                if (huList != null && huList.Count > 0 && (!StateMachine.gameInfo.playerInfos[i].win ))
                {
                    List<int> hands = new List<int>(StateMachine.gameInfo.playerInfos[currentID].tilesHand.ToArray());
                    List<int[]> show = new List<int[]>(StateMachine.gameInfo.playerInfos[currentID].tilesShow.ToArray());
                    int mingGangCount = StateMachine.gameInfo.GetMingGang(currentID).Count + StateMachine.gameInfo.GetBuGang(currentID).Count;
                    int anGangCount = StateMachine.gameInfo.GetAnGang(currentID).Count;

                    PlayTile_Special_Timing timing = PlayTile_Special_Timing.None;
                    List<PlayTile_Player_behavior> behavior = new List<PlayTile_Player_behavior>();
                    // A new calculation whose Power the first candidate has to beat.
                    TilesPowerCalculation maxpower = new TilesPowerCalculation();
                    // Tries every waiting tile and keeps the highest-scoring completed hand.
                    foreach (int h in huList)
                    {

                        List<int> handsh = new List<int>(hands);
                        handsh.Add(h);
                        //得到最大能力分
                              TilesPowerCalculation power = StateMachine.gameInfo.winType.GetPower_All(handsh, show, behavior, timing, mingGangCount, anGangCount);
                          // The candidate is scaled by the loser count for the comparison; with 2
                          // losers, a Power of 3 is compared as 6 and, if kept, first receives
                          // AddPower(3).
                          if (maxpower == null || power.Power * loserID.Count > maxpower.Power)
                            {
                                  power.AddPower(power.Power*(loserID.Count-1));
                                  maxpower = power;
                            }
                 

                    }
                        WinDaJiao.Add(i, maxpower);
                    Debug.Log(i + "大叫赢" + maxpower);
                }
            }
        }
        // Points move only when there is at least one winner and at least one loser.
        if (WinDaJiao != null && WinDaJiao.Count > 0 && loserID != null && loserID.Count > 0)
        {
            MChaDaJiao = true;
            foreach (int l in loserID)
            {
                MChaDaJiao = true;          
                    UIControl.UIDaJiao[l].gameObject.GetComponent<UISprite>().alpha = 0;
                UIControl.UIDaJiao [l].gameObject .SetActive (true );
                UIControl.UIDaJiao [l].GetComponent<UI_tweenDeleg>().TweenDelegate();

            }
            Dictionary<int, long> result = this.StateMachine.WinWinPoint(WinDaJiao,loserID);
            StateMachine.gameInfo.Action.Add(PlayerGameAction_ChaDaJiao.DaJiao(WinDaJiao, result));
            if (result.ContainsKey(0))
            {
                GameWinRateRecord.Instance.RecordWinRate(result[0]);

            }
        }
        // Returns true whenever there is a loser, even if nobody was paid, so the wait before Done
        // still happens.
        return loserID.Count > 0;
    }
    /// <summary>
    /// 查花猪
    /// </summary>
    /// <returns></returns>
    bool ChaHuaZhu()
    {
        Debug.Log("花猪");
        Dictionary<int, TilesPowerCalculation> powers = new Dictionary<int, TilesPowerCalculation>();
        // Every eligible seat holding any tile of its blankTileType joins loserHuaZhu; every other
        // eligible seat becomes a winner with power 4.
        for (int i = 0; i < 4; i++)
        {
            if (this.StateMachine.gameInfo.playerInfos[i].WinPoint > 0 && (!StateMachine.gameInfo.playerInfos[i].win) && (!trueLose.Contains(i)))
            {
                bool haveBlank = false ;
                foreach(int h in StateMachine.gameInfo.playerInfos[i].tilesHand)
                {
                    if(TileTool .GetTileType (h)==StateMachine.gameInfo .playerInfos [i].blankTileType)
                    {
                        haveBlank = true;
                        
                    }
                    
                }
                if(haveBlank)
                {
                    loserHuaZhu.Add (i);
                   
                }
                if (loserHuaZhu!=null && !loserHuaZhu.Contains (i))
                {
                    TilesPowerCalculation p = new TilesPowerCalculation();
                    p.AddPower(4);
                    powers.Add(i, p);
                }

            }
        }
        // If no eligible seat is free of blank-type tiles, nobody is paid, but loserHuaZhu stays
        // filled for ChaDaJiao.
        if (powers != null && powers.Count > 0 && loserHuaZhu != null && loserHuaZhu.Count > 0)
        {
            MChaHuaZhu = true;
            foreach (int l in loserHuaZhu)
            {
                UIControl.UIHuaZhu[l].gameObject.GetComponent<UISprite>().alpha = 0;
                UIControl.UIHuaZhu[l].gameObject.SetActive(true);
                UIControl.UIHuaZhu[l].GetComponent<UI_tweenDeleg>().TweenDelegate();
            }
            Dictionary<int, long> result = this.StateMachine.WinWinPoint(powers, loserHuaZhu);
            StateMachine.gameInfo.Action.Add(PlayerGameAction_ChaHuaZhu.HuaZhu(powers, result));
            if (result.ContainsKey(0))
            {
                GameWinRateRecord.Instance.RecordWinRate(result[0]);

            }
            return true;
        }
        return false;
    }
    void Done()
    {
        if (this.StateMachine.onFinish != null)
            this.StateMachine.onFinish();
    }
    public override void UpdateState()
    {
        // Once timeCount passes 1.1 seconds, one step runs per frame until a step resets the
        // timer.
        timeCount += Time.deltaTime;
        if (timeCount > 1.1f)
        {
            if (!mTuiShui)
            {
                 
                    if (TuiShui(tuiShuiPlayer))
                    { timeCount = 0; }
                  
                // The seat advances whether or not TuiShui paid anything; after seat 3 the TuiShui
                // phase is over.
                tuiShuiPlayer++;
                if (tuiShuiPlayer >= 4)
                    mTuiShui = true;             
            }
            
                else  if(!mChaHuaZhu)
            {  
                    if (ChaHuaZhu())
                    { timeCount = 0; }
               
                // Each check runs only once, whatever its result.
                mChaHuaZhu = true;
            }
               else if(!mChaDaJiao)
            {  
                    if (ChaDaJiao())
                    { timeCount = 0; }
                
                mChaDaJiao = true;
            }       
                
            else if(!liujv )
            {             
                      // liujv keeps Done from calling onFinish again on later frames.
                      liujv = true;
                       Done();
            }        
            
        }
    }
}
