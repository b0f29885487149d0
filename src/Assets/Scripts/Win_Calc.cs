/*
 * Scores a winning hand for one player into a TilesPowerCalculation through a single shared
 * DoubleTypeTool. GetPower_All sorts the concealed tiles, then passes one calculation object
 * through three stages in turn: timing and self-draw bonuses, the hand pattern (one suit, two-tile
 * hand, pung hands, seven pairs and their upgrades) and kong bonuses. The private Judge methods
 * test patterns on the concealed list uplist and the exposed melds downlist. Several of them use
 * XueLiuRule.GetDuiList to find pairs. Each public stage also has an overload that starts from a
 * fresh calculation.
 */
using System.Collections.Generic;
using UnityEngine;
internal class DoubleTypeTool : ITilesPower
{
    /// <summary>
    /// Created on the first GetDoubleType call and returned to every later caller.
    /// </summary>
    private static DoubleTypeTool _doubleType;

    private DoubleTypeTool()
    {
    }

    public static DoubleTypeTool GetDoubleType()
    {
        if (_doubleType == null)
        {
            _doubleType = new DoubleTypeTool();

        }
        return _doubleType;
    }

    /// <summary>
    /// True when every concealed tile and the first tile of each meld share the type of uplist[0].
    /// Only a meld's first tile is checked, and uplist must be non-empty.
    /// </summary>
    private bool JudgeAllSame(List<int> uplist, List<int[]> downlist)
    {
        TileType type = TileTool.GetTileType(uplist[0]);
        for (int i = 0; i < uplist.Count; i++)
        {
            if (TileTool.GetTileType(uplist[i]) != type)
            {
                return false;
            }
        }
        foreach (int[] meld in downlist)
        {
            if (TileTool.GetTileType(meld[0]) != type)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// All-pung test. No meld may have differing first two tiles, and the concealed tiles, counted
    /// per type and number, may hold at most one pair and no singles. Counts of 3 or 4 are neither.
    /// Example: 5,5,5,7,7 gives one pair and passes; 2,2,3,3 gives two pairs and fails.
    /// </summary>
    private bool JudgeDoubleDouble(List<int> uplist, List<int[]> downlist)
    {
        foreach (int[] meld in downlist)
        {
            if (TileTool.GetTileNumber(meld[0]) != TileTool.GetTileNumber(meld[1]) || TileTool.GetTileType(meld[0]) != TileTool.GetTileType(meld[1]))
            {
                return false;
            }
        }

        Dictionary<TileType, Dictionary<int, int>> dir = new Dictionary<TileType, Dictionary<int, int>>();
        foreach (int id in uplist)
        {
            TileType type = TileTool.GetTileType(id);
            int number = TileTool.GetTileNumber(id);

            if (!dir.ContainsKey(type))
            {
                dir.Add(TileTool.GetTileType(id), new Dictionary<int, int>());
            }

            if (!dir[type].ContainsKey(number))
            {
                dir[type].Add(number, 0);
            }
            dir[type][number]++;
        }

        int pairCount = 0;
        int singleCount = 0;
        foreach (TileType type in dir.Keys)
        {
            foreach( int number in dir[type].Keys)
            {
                switch (dir[type][number])
                {
                    case 2:
                        pairCount++;
                        break;
                    case 1:
                        singleCount++;
                        break;
                }
            }
        }

        if(pairCount > 1 || singleCount > 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Needs no exposed melds and exactly seven pairs from GetDuiList. GetDuiList sorts uplist in
    /// place and returns null rather than an empty list. Four identical tiles count as two pairs.
    /// </summary>
    private bool JudgeSevenDouble(List<int> uplist, List<int[]> downlist)
    {
        if (downlist.Count != 0)
        {
            return false;
        }
        List<int[]> list = XueLiuRule.Instance().GetDuiList(uplist);
        if (list == null)
        {
            return false;
        }
        if (list.Count != 7)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Counts concealed tiles plus every meld's length. For example, four 4-tile melds and a 2-tile
    /// hand give 16 + 2 = 18.
    /// </summary>
    private bool JudgeHowManyCard(List<int> uplist, List<int[]> downlist)
    {
        int count = 0;
        count += uplist.Count;
        foreach (int[] meld in downlist)
        {
            count += meld.Length;
        }
        if (count == 18)
        {
            Debug.Log("18罗汉成立：" + count);
            return true;
        }
        return false;
    }

    private bool JudgeDownCount(List<int[]> downlist)
    {
        if (downlist.Count != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// After sorting, GetDuiList splits four identical tiles into two pairs of the same face. Any
    /// two pairs with equal type and number therefore mean a four in hand.
    /// </summary>
    private bool JudgeSameFour(List<int> uplist)
    {
        List<int[]> duilist = XueLiuRule.Instance().GetDuiList(uplist);
        if (duilist != null)
        {
            for (int i = 0; i < duilist.Count - 1; i++)
            {
                for (int j = i + 1; j < duilist.Count; j++)
                {
                    if (TileTool.GetTileNumber(duilist[i][0]) == TileTool.GetTileNumber(duilist[j][0]) && TileTool.GetTileType(duilist[i][0]) == TileTool.GetTileType(duilist[j][0]))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Flattens hand and melds into a new list, uplist first, then strips runs with RemoveShun. It
    /// succeeds only if exactly two tiles remain and the first of them is numbered 1 or 9.
    /// </summary>
    private bool JudgeOneAndNine(List<int> uplist, List<int[]> downlist)
    {
        List<int> newList = InitList(uplist, downlist);
        if (RemoveShun(newList))
        {
            if (newList.Count == 2)
            {
                if (TileTool.GetTileNumber(newList[0]) == 1 || TileTool.GetTileNumber(newList[0]) == 9)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        return false;
    }

    private List<int> InitList(List<int> uplist, List<int[]> downlist)
    {
        List<int> list = new List<int>();
        foreach (int item in uplist)
        {
            list.Add(item);
        }
        foreach (int[] meld in downlist)
        {
            foreach (int tile in meld)
            {
                list.Add(tile);
            }
        }
        return list;
    }

    /// <summary>
    /// Recursively removes runs anchored at the list's first tile. The scan looks ahead for a tile
    /// of the same type numbered one above the last tile taken, so the result depends on list
    /// order. A completed run is kept only if it starts at 1 or 7, that is 1-2-3 or 7-8-9; any
    /// other run, or none from the first tile, gives false. A list of exactly two tiles ends the
    /// recursion as success.
    /// </summary>
    private bool RemoveShun(List<int> cList)
    {
        if (cList.Count == 2)
        {
            return true;
        }
        if (cList.Count < 3)
        {
            return false;
        }

        int[] shun = new int[3];
        int lastIndex = 0;
        int cursor = -1;
        lastIndex = 0;
        cursor++;
        shun[lastIndex] = cList[cursor];

        for (int j = cursor; j < cList.Count; j++)
        {
            if (TileTool.GetTileType(shun[lastIndex]) == TileTool.GetTileType(cList[j]) && TileTool.GetTileNumber(shun[lastIndex]) + 1 == TileTool.GetTileNumber(cList[j]))
            {
                lastIndex++;
                shun[lastIndex] = cList[j];
                if (lastIndex == 2)
                {
                    if (TileTool.GetTileNumber(shun[0]) == 1 || TileTool.GetTileNumber(shun[0]) == 7)
                    {
                        for (int k = 0; k < shun.Length; k++)
                        {
                            cList.Remove(shun[k]);
                        }
                        return RemoveShun(cList);
                    }
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Every concealed tile and each meld's first tile must be numbered 2, 5 or 8. Inside the
    /// switch, continue advances the foreach; any other number leaves the switch and returns false.
    /// </summary>
    private bool Judge258(List<int> uplist, List<int[]> downlist)
    {
        foreach (int curTileID in uplist)
        {
            int number = TileTool.GetTileNumber(curTileID);
            switch (number)
            {
                case 2:
                    continue;
                case 5:
                    continue;
                case 8:
                    continue;
            }
            return false;
        }
        foreach (int[] meld in downlist)
        {
            int number = TileTool.GetTileNumber(meld[0]);
            switch (number)
            {
                case 2:
                    continue;
                case 5:
                    continue;
                case 8:
                    continue;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Each tile is compared with the whole list, itself included, so a face held four times drives
    /// sameCount to 4. Only whether fourCount ends above zero matters.
    /// </summary>
    private bool JudgeFour(List<int> uplist)
    {
        int sameCount = 0;
        int fourCount = 0;
        foreach (int id in uplist)
        {
            sameCount = 0;
            foreach (int id2 in uplist)
            {
                if (TileTool.GetTileType(id).Equals(TileTool.GetTileType(id2)) && TileTool.GetTileNumber(id) == TileTool.GetTileNumber(id2))
                {
                    sameCount++;
                }
                if (sameCount == 4)
                {
                    fourCount++;
                }
            }
        }
        if (fourCount > 0)
        {
            return true;
        }
        return false;
    }

    private bool JudgeHave_self(List<PlayTile_Player_behavior> list, PlayTile_Player_behavior find)
    {
        foreach (PlayTile_Player_behavior curBehavior in list)
        {
            if (curBehavior.Equals(find))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Adds pattern bonuses to powerCalculation and leaves style at the last pattern matched.
    /// Example: a one-suit, no-meld seven-pairs hand holding four identical tiles calls AddPower
    /// with 2 (one suit), 2 (QiDui), 2 (LongQiDui) and -1 (one-suit adjustment), ending with style
    /// LongQiDui.
    /// </summary>
    public TilesPowerCalculation GetPower_Win(TilesPowerCalculation powerCalculation, List<int> uplist, List<int[]> downlist)
    {
        if (JudgeAllSame(uplist, downlist))
        {
            powerCalculation.AddPower(2);
            powerCalculation.color = 1;
        }
        else
        {
            powerCalculation.color = 0;
        }
        // A concealed list of exactly two tiles adds 1 and sets singleTile; any other size clears
        // it.
        if (uplist.Count == 2)
        {
            powerCalculation.AddPower(1);
            powerCalculation.singleTile = 1;
        }
        else
        {
            powerCalculation.singleTile = 0;
        }
        // Eighteen tiles in total takes precedence over every other pattern: style becomes
        // ShiBaLuoHan with no AddPower call in this branch.
        if (JudgeHowManyCard(uplist, downlist))
        {
            powerCalculation.style = HuType.ShiBaLuoHan;
        }
        else if (JudgeDownCount(downlist) || JudgeDoubleDouble(uplist, downlist))
        {
            // This branch is entered with melds down or an all-pung hand. All-pung gives DuiDuiHu,
            // upgraded to JiangDui when every face is 2, 5 or 8. Otherwise YaoJiu is tried, which
            // here can only happen with melds down.
            if (JudgeDoubleDouble(uplist, downlist))
            {
                powerCalculation.AddPower(1);
                powerCalculation.style = HuType.DuiDuiHu;
                if (Judge258(uplist, downlist))
                {
                    powerCalculation.AddPower(2);
                    powerCalculation.style = HuType.JiangDui;
                }
            }
            else if (JudgeOneAndNine(uplist, downlist))
            {
                powerCalculation.AddPower(2);
                powerCalculation.style = HuType.YaoJiu;
            }
            else
            {
                powerCalculation.style = HuType.Hu;
            }
        }
        else if (JudgeSevenDouble(uplist, downlist))
        {
            powerCalculation.AddPower(2);
            powerCalculation.style = HuType.QiDui;
            if (JudgeSameFour(uplist))
            {
                powerCalculation.AddPower(2);
                powerCalculation.style = HuType.LongQiDui;
                if (powerCalculation.color == 1)
                {
                    powerCalculation.AddPower(-1);
                }
            }
        }
        else
        {
            powerCalculation.style = HuType.Hu;
        }
        return powerCalculation;
    }

    public TilesPowerCalculation GetPower_Win(List<int> uplist, List<int[]> downlist)
    {
        return GetPower_Win(new TilesPowerCalculation(), uplist, downlist);
    }

    /// <summary>
    /// Timing bonuses and ZiMoGangKai apply only when behaviors contains ZiMo. TianHu and DiHu add
    /// 6 and HaiDiLao adds 1, with timingTitle 1, 2 and 3. Without ZiMo, GangShangPao and QiangGang
    /// each add 1; if both are present, gangTitle ends at 6 because QiangGang is checked last.
    /// </summary>
    public TilesPowerCalculation GetSpecialTimeCardType(TilesPowerCalculation powerCalculation, List<PlayTile_Player_behavior> behaviors, PlayTile_Special_Timing timing)
    {
        if (behaviors.Contains(PlayTile_Player_behavior.ZiMo))
        {
            powerCalculation.ZiMo = true;
            switch (timing)
            {
                case PlayTile_Special_Timing.None:
                    break;
                case PlayTile_Special_Timing.TianHu:
                    powerCalculation.AddPower(6);
                    powerCalculation.timingTitle = 1;
                    break;
                case PlayTile_Special_Timing.DiHu:
                    powerCalculation.AddPower(6);
                    powerCalculation.timingTitle = 2;
                    break;
                case PlayTile_Special_Timing.HaiDiLao:
                    powerCalculation.AddPower(1);
                    powerCalculation.timingTitle = 3;
                    break;
            }
            if (behaviors.Contains(PlayTile_Player_behavior.ZiMoGangKai))
            {
                powerCalculation.AddPower(1);
                powerCalculation.gangTitle = 4;
            }
        }
        else
        {
            if (behaviors.Contains(PlayTile_Player_behavior.OtherPlayer_GangShangPao))
            {
                powerCalculation.AddPower(1);
                powerCalculation.gangTitle = 5;
            }
            if (behaviors.Contains(PlayTile_Player_behavior.OtherPlayer_QiangGang))
            {
                powerCalculation.AddPower(1);
                powerCalculation.gangTitle = 6;
            }
        }
        return powerCalculation;
    }

    public TilesPowerCalculation GetSpecialTimeCardType(List<PlayTile_Player_behavior> behaviors, PlayTile_Special_Timing timing)
    {
        return GetSpecialTimeCardType(new TilesPowerCalculation(), behaviors, timing);
    }

    /// <summary>
    /// Adds one per exposed kong, two per concealed kong and one more if four identical tiles sit
    /// in uplist. Example: mingGang 1, anGang 1 and a concealed four give AddPower(1 + 2 + 1) =
    /// AddPower(4).
    /// </summary>
    public TilesPowerCalculation GetPower_Gang(TilesPowerCalculation powerCalculation, List<int> uplist, int mingGang, int anGang)
    {
        int fourBonus = 0;
        if (JudgeFour(uplist))
        {
            fourBonus++;
        }
        powerCalculation.AddPower(mingGang + anGang * 2 + fourBonus);
        return powerCalculation;
    }

    public TilesPowerCalculation GetPower_Gang(List<int> uplist, int mingGang, int anGang)
    {
        return GetPower_Gang(new TilesPowerCalculation(), uplist, mingGang, anGang);
    }
    //recomput the value of this player
    //该玩家 重新计算牌的值
    public TilesPowerCalculation GetPower_All(List<int> uplist, List<int[]> downlist, List<PlayTile_Player_behavior> behaviors, PlayTile_Special_Timing timing, int mingGang, int anGang)
    {
        TilesPowerCalculation powerCalculation = new TilesPowerCalculation();
        // Sorts the caller's list in place. RemoveShun in JudgeOneAndNine reads the hand part of
        // its list in this order.
        uplist.Sort();
        // The stages share powerCalculation and set separate fields: ZiMo and the titles, then
        // color, singleTile and style.
        GetSpecialTimeCardType(powerCalculation, behaviors, timing);
        GetPower_Win(powerCalculation, uplist, downlist);
        GetPower_Gang(powerCalculation, uplist, mingGang, anGang);
        return powerCalculation;
    }
}
