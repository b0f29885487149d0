/*
 * Builds and describes one settlement action. A static factory stores a per-player map of point
 * changes and, optionally, a per-player map of winning-hand calculations, and ToString(int) turns
 * those maps into a label for one player. TilesPowerCalculation holds the raw facts of one winning
 * hand (suit count, single-tile count, hand style, timing code and gang code). It derives enum
 * classifications and display strings from those facts on every read, and it keeps a power total
 * through AddPower. The string properties read the enum properties, so changing a mapping in
 * Win_Type or Special_Title also changes the displayed text.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerGameAction_ChaHuaZhu :IPlayerGameAction 
{
    /// <summary>
    /// Keyed by player id. This stays null when the action comes from the one-argument HuaZhu, and
    /// ToString checks for that.
    /// </summary>
    Dictionary<int, TilesPowerCalculation> winnerPower;
    /// <summary>
    /// Keyed by player id. ToString uses a negative value to pick the second label. The caller's
    /// dictionary is stored as is, so later edits by the caller show through here.
    /// </summary>
    Dictionary<int, long> change;
    public PlayerGameAction_ChaHuaZhu()
    {
    }

    /// <summary>
    /// Returns the dictionary passed to HuaZhu, or null for the one-argument overload.
    /// </summary>
    public Dictionary<int, TilesPowerCalculation> TilesPowers
    {
        get { return winnerPower; }
    }

    /// <summary>
    /// Both factories log every entry of change before storing it, so a null change throws in the
    /// logging loop before anything is assigned.
    /// </summary>
    public static PlayerGameAction_ChaHuaZhu HuaZhu(Dictionary<int, TilesPowerCalculation> winner, Dictionary<int, long> change)
    {
        PlayerGameAction_ChaHuaZhu action = new PlayerGameAction_ChaHuaZhu();
        Debug.Log("+++++++++++");
        foreach (var id in change.Keys)
            Debug.Log(id + ";;" + change[id]);
        action.change = change;

        action.winnerPower = winner;
        return action;
    }

    public Dictionary<int, long> GetPointChange()
    {
        return change;
    }

    /// <summary>
    /// Leaves winnerPower null, so ToString can only give the second label or an empty string for
    /// this action.
    /// </summary>
    public static PlayerGameAction_ChaHuaZhu HuaZhu(Dictionary<int, long> change)
    {
        PlayerGameAction_ChaHuaZhu action = new PlayerGameAction_ChaHuaZhu();
        action.change = change;
        Debug.Log("+++++++++++");
        foreach (var id in change.Keys)
            Debug.Log(id + ";;" + change[id]);
        return action;
    }

    /// <summary>
    /// An empty string comes back when the player has no entry in change. A player who is also in
    /// winnerPower gets the first label whatever the sign of their change. Anyone else gets the
    /// second label only when their change is negative. Example: with change {1:+20, 2:-20, 3:0}
    /// and winnerPower {1}, player 1 gets the first label, player 2 the second, and player 3 gets
    /// an empty string.
    /// </summary>
    public string ToString(int playerID)
    {
        Debug.Log("+++++++++++");
        foreach (var id in change.Keys)
            Debug.Log(id + ";;" + change[id]);
        string str = string.Empty;
        if (change.ContainsKey(playerID))
        {
            // The winner check comes first, so a winner whose change is zero or negative still
            // gets the first label.
            if (winnerPower != null && winnerPower.ContainsKey(playerID))
            {
                str = "查花猪";
            }
            else if (change[playerID] < 0)
            {
                str = "被查花猪";
            }
        }
        return str;
    }
}

/// <summary>
/// The derived properties are recomputed on every read, so any edit to the public fields shows up
/// at once.
/// </summary>
public class TilesPowerCalculation
{
    public int color;
    /// <summary>
    /// 牌型
    /// </summary>
    public HuType style;
    public int singleTile;
    public bool ZiMo;

    public int timingTitle;
    public int gangTitle;

    /// <summary>
    /// Starts at 0 and changes only through AddPower.
    /// </summary>
    int power;

    /// <summary>
    /// 根据胡牌方式中的数字找到名称。
    /// </summary>
    public PlayTile_Special_Title Special_Title
    {
        get
        {
            // Timing codes are checked before gang codes. For example, timingTitle 3 with
            // gangTitle 4 yields HaiDiLaoYue, not GangShangKaiHua. A timing code outside 1–3 falls
            // through to the gang check, and a gang code outside 4–6 ends at none.
            switch (timingTitle)
            {
                case 1:
                    return PlayTile_Special_Title.TianHu;
                case 2:
                    return PlayTile_Special_Title.DiHu;
                case 3:
                    return PlayTile_Special_Title.HaiDiLaoYue;
                default:
                    break;
            }

            switch (gangTitle)
            {
                case 4:
                    return PlayTile_Special_Title.GangShangKaiHua;
                case 5:
                    return PlayTile_Special_Title.GangShangPao;
                case 6:
                    return PlayTile_Special_Title.QiangGangHu;
                default:
                    break;
            }

            return PlayTile_Special_Title.none;
        }
    }

    /// <summary>
    /// 根据Special_Title获得对应的名称字符串
    /// </summary>
    public string Special_Title_String
    {
        get
        {
            // Any value of Special_Title not listed here, including none, returns an empty string.
            switch (Special_Title)
            {
                case PlayTile_Special_Title.TianHu:
                    return "天胡";
                case PlayTile_Special_Title.DiHu:
                    return "地胡";
                case PlayTile_Special_Title.HaiDiLaoYue:
                    return "海底捞月";
                case PlayTile_Special_Title.GangShangKaiHua:
                    return "杠上开花";
                case PlayTile_Special_Title.GangShangPao:
                    return "杠上炮";
                case PlayTile_Special_Title.QiangGangHu:
                    return "抢杠胡";
                default:
                    break;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// 根据白牌数量和牌型style获得相应的胡牌名称
    /// </summary>
    public PlayTile_Win_type Win_Type
    {
        get
        {
            // Classification goes by singleTile, then color, then style. Any combination not
            // listed returns none: for example singleTile 2, color 2, or style ShiBaLuoHan with
            // singleTile 0 and color 0.
            if (singleTile == 0)//无白牌  
            {
                #region
                if (color == 0)//三门
                {
                    switch (style)
                    {
                        case HuType.Hu://平胡
                            return PlayTile_Win_type.PingHu;
                        case HuType.YaoJiu://幺九
                            return PlayTile_Win_type.YaoJiu;
                        case HuType.DuiDuiHu://对对胡
                            return PlayTile_Win_type.DuiDuiHu;
                        case HuType.JiangDui://将对
                            return PlayTile_Win_type.JiangDui;
                        case HuType.QiDui://七对
                            return PlayTile_Win_type.QiDui;
                        case HuType.LongQiDui://龙七对
                            return PlayTile_Win_type.LongQiDui;
                        default:
                            break;
                    }
                }
                else if (color == 1)//一门
                {
                    switch (style)
                    {
                        case HuType.Hu://平胡
                            return PlayTile_Win_type.QingYiSe;
                        case HuType.YaoJiu://幺九
                            return PlayTile_Win_type.QingYaoJiu;
                        case HuType.DuiDuiHu://对对胡
                            return PlayTile_Win_type.QingDui;
                        case HuType.JiangDui://将对
                            // This combination only logs and breaks, so the result is none.
                            NGUIDebug.Log("胡牌异常 清将对");
                            break;
                        // With no single tile, ShiBaLuoHan is mapped only in this single-suit
                        // branch; in the three-suit branch above it falls through to none.
                        case HuType.ShiBaLuoHan:
                            return PlayTile_Win_type.QingShiBaLuoHan;
                        case HuType.QiDui:
                            return PlayTile_Win_type.QingQiDui;
                        case HuType.LongQiDui:
                            return PlayTile_Win_type.QingLongQi;
                        default:
                            break;
                    }
                }
                #endregion
            }
            else if (singleTile == 1)//有一个白牌
            {
                if (color == 0)//三门
                {
                    switch (style)
                    {
                        // With one single tile only these three styles map. Hu, YaoJiu, QiDui and
                        // LongQiDui give none here.
                        case HuType.ShiBaLuoHan:
                            return PlayTile_Win_type.ShiBaLuoHan;
                        case HuType.DuiDuiHu://对对胡 还原金钩
                            return PlayTile_Win_type.JinGouDiao;
                        case HuType.JiangDui://将对 还原将金钩
                            return PlayTile_Win_type.JiangJinGou;
                        default:
                            break;
                    }
                }
                else if (color == 1)//一门
                {
                    switch (style)
                    {
                        // The single-suit ShiBaLuoHan gives QingShiBaLuoHan whether singleTile is
                        // 0 or 1.
                        case HuType.ShiBaLuoHan:
                            return PlayTile_Win_type.QingShiBaLuoHan;
                        case HuType.DuiDuiHu://还原清金钩
                            return PlayTile_Win_type.QingJinGou;
                        default:
                            break;
                    }
                }
            }
            return PlayTile_Win_type.none;
        }
    }

    /// <summary>
    /// 依据胡牌的名字，获得相应得字符串
    /// </summary>
    public string Win_Type_String
    {
        get
        {
            string str = string.Empty;
            // Covers every value Win_Type can return; none and any unlisted value leave the empty
            // string.
            switch (Win_Type)
            {
                case PlayTile_Win_type.none:
                    str = string.Empty;
                    break;
                case PlayTile_Win_type.PingHu:
                    str = "平胡";
                    break;
                case PlayTile_Win_type.YaoJiu:
                    str = "幺九";
                    break;
                case PlayTile_Win_type.DuiDuiHu:
                    str = "对对胡";
                    break;
                case PlayTile_Win_type.JiangDui:
                    str = "将对";
                    break;
                case PlayTile_Win_type.ShiBaLuoHan:
                    str = "十八罗汉";
                    break;
                case PlayTile_Win_type.QiDui:
                    str = "七对";
                    break;
                case PlayTile_Win_type.LongQiDui:
                    str = "龙七对";
                    break;
                case PlayTile_Win_type.QingYiSe:
                    str = "清一色";
                    break;
                case PlayTile_Win_type.QingYaoJiu:
                    str = "清幺九";
                    break;
                case PlayTile_Win_type.QingDui:
                    str = "清对";
                    break;
                case PlayTile_Win_type.QingShiBaLuoHan:
                    str = "清十八罗汉";
                    break;
                case PlayTile_Win_type.QingQiDui:
                    str = "清七对";
                    break;
                case PlayTile_Win_type.QingLongQi:
                    str = "清龙七对";
                    break;
                case PlayTile_Win_type.JinGouDiao:
                    str = "金钩钓";
                    break;
                case PlayTile_Win_type.QingJinGou:
                    str = "清金钩";
                    break;
                case PlayTile_Win_type.JiangJinGou:
                    str = "将金钩";
                    break;
            }
            return str;
        }
    }

    public int Power
    {
        get { return power; }
    }

    /// <summary>
    /// Adds v to the running total, so repeated calls accumulate and a negative v lowers the total.
    /// </summary>
    internal void AddPower(int v)
    {
        power += v;
    }
}
