/*
 * Drives the drawing and discarding turns of one round and settles points between seats. It tracks
 * the seat that holds the turn, starting at the declarer. ChangePlayerRight and
 * NextAvailablePlayer move that turn around the four seats, and NextAvailablePlayer skips seats
 * that CanPlay rejects. CostPlayerWinPoint and AddPlayerWinPoint are the only methods here that
 * change WinPoint, and each also refreshes that seat's UI. The WinWinPoint overloads build
 * settlements on top of them and return each seat's signed change. GameOver reports the end once
 * fewer than two seats can still play.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 出牌状态机，从庄家开始，依次摸牌、打出手牌。
/// </summary>
public class PlayTileStateMachine : StateMachine
{
    //当前摸牌/出牌玩家
    int mPlayerRight ;
    /// <summary>
    /// Stays -1 until ChangePlayerRight first runs.
    /// </summary>
    int lastPlayer = -1;
    /// <summary>
    /// GameInGame assigns its GameDone here.
    /// </summary>
    public GameEvent onFinish;

    public GameInfo gameInfo;
    private SceneGame scene;
    private UIGame mUI;

    public PlayTileStateMachine(UIGame ui , GameInfo info)
    {
        gameInfo = info;
        mUI = ui;
        // The first turn belongs to the declarer seat.
        mPlayerRight = info.DeclarerPlayerID;

        StartStateMachine(new TilePlayState_Dual());
    }

    public int PlayerID
    {
        get { return mPlayerRight; }
    }
    public PlayerInfo CurrentPlayer 
    {
        get { return gameInfo.playerInfos[mPlayerRight]; }
    }

    /// <summary>
    /// 能否换牌（杠上炮，杠上花）
    /// </summary>
    /// <param name="playerID"></param>
    public bool CanChangeTile(int playerID)
    {
        // True only while the seat has not won.
        return !(gameInfo.playerInfos[playerID].win);
    }
    public bool IsLoser(int playerID)
    {
        //当玩家失败时取消碰杠选项
        if(playerID==0&&gameInfo.playerInfos[playerID].WinPoint<=0)
        {
            // For seat 0 only, reaching zero or fewer points also hides the TingTile panel and
            // calls CloseListionToTingPai. Other seats get no side effect.
            UI.transform.Find("TingTile").gameObject.SetActive(false);
            if (playerID== 0)
            {
                LocalPlayerDecision.main.CloseListionToTingPai();
            }
        }
        // A balance of exactly 0 counts as lost.
        return gameInfo.playerInfos[playerID].WinPoint <= 0 ;
    }
    public bool CanPlay(int playerID)
    {
        // ret starts true and each failed check only clears it, so both checks and their UI marker
        // calls run on every call.
        bool ret = true;
        if (IsLoser(playerID))
        {
            UI.UI_Players[playerID].Lose();
            ret = false;
        }
        //如果血战玩家已经胡牌，就不可以打牌了
        if (gameInfo.GameModel == GameModel.XueZhan || gameInfo.GameModel == GameModel.XueZhanChange3)
        {
            // Only the XueZhan modes bar a seat after it wins. In the XueLiu modes a winner keeps
            // playing.
            if (gameInfo.playerInfos[playerID].win)
            {
                UI.UI_Players[playerID].Win();
                ret = false;
            }
        }
        return ret;
    } 
    /// <summary>
    /// 检测三张要取得的牌类型是否可以换牌
    /// </summary>
    /// <param name="handTile"></param>
    /// <param name="remove"></param>
    /// <returns></returns>
    public bool HaveChangeTile(int[] handTile , int[] remove)
    {
        // Compares the hu list of the full hand with the hu list of the hand after the given tiles
        // are removed, and returns true when they differ. Each value in remove takes out one
        // matching tile, and absent values are skipped. Example: a full list {5, 8} against a
        // reduced list {5} differs in count, so the result is true. When the counts are equal, the
        // result is true only if the reduced list holds a tile the full list lacks.
        List<int> huList = gameInfo.rule.GetHuList(handTile);
        List<int> afterTileList = new List<int>(handTile);
        for (int i = 0; i < remove.Length; i++)
        {
            if (afterTileList.Contains(remove[i]))
            {
                afterTileList.Remove(remove[i]);
            }
        }
        List<int> afterHuList = gameInfo.rule.GetHuList(afterTileList.ToArray());
        bool have = false;
        if (huList.Count == afterHuList.Count)
        {
            foreach (int huTile in afterHuList)
            {
                if (!huList.Contains(huTile))
                {
                    have = true;
                    break;
                }
            }
        }
        else
        {
            have = true;
        }
        return have;
    }
    /// <summary>
    /// 切换摸牌/出牌玩家
    /// </summary>
    /// <param name="nextPlayer"></param>
    public void ChangePlayerRight(int nextPlayer)
    {
        // Non-negative input wraps into 0 to 3, so 5 becomes 1. C# % keeps the sign, so a negative
        // value stays negative.
        nextPlayer = nextPlayer % 4;
        // The previous holder is saved before the turn is overwritten; LastPlayer reads it.
        lastPlayer = mPlayerRight;
        mPlayerRight = nextPlayer;
        UI.ChangePlayerRight(nextPlayer);
    }
    /// <summary>
    /// 找出下一个可出牌玩家
    /// </summary>
    /// <param name="playerID"></param>
    /// <returns></returns>
    public int NextAvailablePlayer(int playerID)
    {
        // Checks the seats after playerID in turn order and ends with playerID itself. Example:
        // playerID 2 checks 3, 0, 1, then 2. The result is -1 if playerID is negative or no seat
        // can play. Each CanPlay call also updates that seat's markers.
        int ret = -1;
        if (playerID >= 0)
        {
            for (int i = 0; i < 4; i++)
            {
                int nextID = playerID + 1 + i;
                if (nextID >= 4)
                {
                    nextID -= 4;
                }
                if (CanPlay(nextID))
                {
                    ret = nextID;
                    break;
                }
            }
        }
        return ret;
    }
    /// <summary>
    /// 扣除玩家赢币
    /// </summary>
    /// <param name="playerID"></param>
    /// <param name="changePoint"></param>
    private long CostPlayerWinPoint(int playerID , long changePoint)
    {
        // Returns the amount actually taken. If the balance would stay above zero, the full charge
        // is taken. Otherwise the whole balance is taken, WinPoint becomes 0 and win is cleared.
        // Example: balance 300 with charge 500 returns 300. Balance 500 with charge 500 also lands
        // in the second branch and returns 500.
        long lastValue = changePoint;
        if (gameInfo.playerInfos[playerID].WinPoint - changePoint > 0)
        {
            gameInfo.playerInfos[playerID].WinPoint -= changePoint;

        }
        else
        {
            lastValue = gameInfo.playerInfos[playerID].WinPoint;
            gameInfo.playerInfos[playerID].WinPoint = 0;
            gameInfo.playerInfos[playerID].win = false;
        }
        // The UI receives the negative delta first, then the new balance.
        UI.UI_Players[playerID].ChangeWinPoint(-lastValue);
        UI.UI_Players[playerID].SetWinPoint(gameInfo.playerInfos[playerID].WinPoint);

        return lastValue;
    }
    /// <summary>
    /// 增加玩家赢币
    /// </summary>
    /// <param name="playerID"></param>
    /// <param name="changePoint"></param>
    private long AddPlayerWinPoint(int playerID , long changePoint)
    {
        // No cap applies: the requested amount is always added, shown as a positive delta and
        // returned.
        long lastValue = changePoint;
        gameInfo.playerInfos[playerID].WinPoint += changePoint;
        UI.UI_Players[playerID].ChangeWinPoint(lastValue);
        UI.UI_Players[playerID].SetWinPoint(gameInfo.playerInfos[playerID].WinPoint);

        return lastValue;
    }
    /// <summary>
    /// 赢家点炮。
    /// </summary>
    /// <param name="winnerID"></param>
    /// <param name="loserID"></param>
    /// <param name="power"></param>
    /// <returns>返回输赢</returns>
    public Dictionary<int, long> WinWinPoint(int winnerID, int[] loserID, int power)
    {
        long totalPoint = 0;
        // Entries go in through Dictionary.Add, so loser IDs must be distinct and must not include
        // the winner, or Add throws ArgumentException.
        Dictionary<int, long> ret = new Dictionary<int, long>();

        for (int i = 0; i < loserID.Length; i++)
        {            
            // Each loser is charged Bet * 2^(power-1), rounded, capped at that loser's balance.
            // The winner receives only the sum actually collected. Example: Bet 100 and power 3
            // give 400 each. Losers holding 1000 and 250 pay 400 and 250, so the winner gets 650.
            long loserPoint = CostPlayerWinPoint(loserID[i], Mathf.RoundToInt(gameInfo.Bet * Mathf.Pow(2, power - 1)));
            ret.Add(loserID[i], -loserPoint);
            totalPoint += loserPoint;
        }
        AddPlayerWinPoint(winnerID, totalPoint);
        ret.Add(winnerID, totalPoint);
        Debug.Log("000000000");
        foreach (int key in ret.Keys)
        {
            Debug.Log(key+"==="+ret[key]);
        }
        return ret;
    }
    /// <summary>
    /// 自摸胜利。
    /// </summary>
    /// <param name="winnerID"></param>
    /// <param name="loserID"></param>
    /// <returns></returns>
    public Dictionary<int, long> WinWinPoint(Dictionary<int, int> winnerID, int loserID)
    {
        //总算分
        int totalPowerPoint = 0;
        // One loser pays several winners. Each winner's nominal amount is Bet * 2^(power-1). The
        // loser is charged the total of these, capped at the balance, and what was taken is split
        // in proportion to the nominal amounts.
        Dictionary<int, int> realCountPoint = new Dictionary<int, int>();
        Dictionary<int, long> ret = new Dictionary<int, long>();

        foreach (int key in winnerID.Keys)
        {
            int winnerPoint = Mathf.RoundToInt(gameInfo.Bet * Mathf.Pow(2, winnerID[key] - 1));
            totalPowerPoint += winnerPoint;
            realCountPoint.Add(key, winnerPoint);
        }

        long loserPoint = CostPlayerWinPoint(loserID, totalPowerPoint);
        ret.Add(loserID, -loserPoint);

        foreach (int key in realCountPoint.Keys)
        {
            // Example: Bet 100 and powers 1 and 2 give 100 and 200, a total of 300. A loser
            // holding 150 pays 150, split as 150*100/300 = 50 and 150*200/300 = 100. Each share is
            // rounded on its own, so the shares can miss the loss by a rounding unit.
            int point = Mathf.RoundToInt((float)(realCountPoint[key] / (float)totalPowerPoint) * loserPoint);
            ret.Add(key, point);
            AddPlayerWinPoint(key, point);
        }
        Debug.Log("000000000");
        foreach (int key in ret.Keys)
        {
            Debug.Log(key + "===" + ret[key]);
        }
        return ret;
    }
    /// <summary>
    /// With several winners and losers, every loser is charged the full total of all winners'
    /// nominal amounts, capped at that loser's balance. The collected pool is split among winners
    /// in proportion to their nominal amounts. An empty winner or loser set returns an empty
    /// result.
    /// </summary>
    internal Dictionary<int, long> WinWinPoint(Dictionary<int, TilesPowerCalculation> winnerID, List<int> loserID)
    {
        Dictionary<int, long> ret = new Dictionary<int, long>();
        if (winnerID.Count > 0 && loserID.Count > 0)
        {
            //总分回合数
            int totalPointPower = 0;
            //需要计算的分数
            Dictionary<int, int> realCountPoint = new Dictionary<int, int>();

            foreach (int key in winnerID.Keys)
            {
                int winnerPoint = Mathf.RoundToInt(gameInfo.Bet * Mathf.Pow(2, winnerID[key].Power - 1));
                totalPointPower += winnerPoint;
                realCountPoint.Add(key, winnerPoint);
            }
            //loser分数细节
            long totalLoserPoint = 0;
            for (int i = 0; i < loserID.Count; i++)
            {
                long loserPoint = CostPlayerWinPoint(loserID[i], totalPointPower);
                if (!ret.ContainsKey(loserID[i]))
                {
                    ret.Add(loserID[i], 0);
                }
                // ContainsKey followed by += lets a seat appear more than once, or as both loser
                // and winner, and ret holds its net change.
                ret[loserID[i]] += -loserPoint;
                totalLoserPoint += loserPoint;
                Debug.Log(i + "号玩家应该输" + totalPointPower + "实际输了" + totalLoserPoint);
            }

            foreach (int key in realCountPoint.Keys)
            {
                // Example: Bet 100 and powers 1 and 3 give 100 and 400, a total of 500. Losers
                // holding 800 and 200 pay 500 and 200, making a pool of 700. The shares are
                // 700*100/500 = 140 and 700*400/500 = 560.
                long sharePoint = Mathf.RoundToInt((float)(realCountPoint[key] / (float)totalPointPower) * totalLoserPoint);
                sharePoint = AddPlayerWinPoint(key, sharePoint);
                if (!ret.ContainsKey(key))
                {
                    ret.Add(key, 0);
                }
                ret[key] += sharePoint;
                Debug.Log(key + "号玩家赢了" + sharePoint+"钱");
            }
        }
        Debug.Log("000000000");
        foreach (int key in ret.Keys)
        {
            Debug.Log(key + "===" + ret[key]);
        }
        return ret;
    }
    ///<summary>
    ///赢币直接给玩家
    ///</summary>
    internal Dictionary<int, long> WinWinPoint(Dictionary<int, long> winner)
    {
        Dictionary<int, long> ret = new Dictionary<int, long>();
        // Applies signed amounts directly. Positive values are added in full, while zero or
        // negative ones are charged through CostPlayerWinPoint. The returned map holds what was
        // actually applied. Example: {0: 500, 1: -800} with seat 1 holding 300 returns {0: 500, 1:
        // -300}.
        Dictionary<int, long> realCountPoint = new Dictionary<int, long>();

        foreach (int key in winner.Keys)
        {
            realCountPoint.Add(key, winner[key]);
            if (winner[key] > 0)
            {
                AddPlayerWinPoint(key, winner[key]);
            }
            else
            {
                realCountPoint[key] = -CostPlayerWinPoint(key, -winner[key]);
            }
        }

        Debug.Log("000000000");
        foreach (int key in realCountPoint.Keys)
        {
            Debug.Log(key + "===" + realCountPoint[key]);
        }
        return realCountPoint;
    }

    public SceneGame Scene
    {
        get
        {
            if (scene == null)
            {
                scene = mUI.scene.GetComponent<SceneGame>();
            }
            return scene;
        }
    }

    public UIGame UI
    {
        get { return mUI; }
    }

    /// <summary>
    /// 游戏是否结束（可出牌玩家少于2人）
    /// </summary>
    public bool GameOver
    {
        // Calls CanPlay on all four seats, so reading this also refreshes their lose and win
        // markers. Example: in XueZhan, if two seats have won and one is at zero points, only one
        // seat counts, so the game is over.
        get
        {
            int count = 0;
            for (int i = 0; i < 4; i++)
            {
                if (CanPlay(i))
                    count += 1;
            }
            return count < 2;
        }
    }

    /// <summary>
    /// -1 until the first turn change; afterwards it is the seat that held the turn before the
    /// latest change.
    /// </summary>
    public int LastPlayer
    {
        get { return lastPlayer; }
    }
}
