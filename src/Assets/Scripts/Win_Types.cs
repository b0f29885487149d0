/*
 * Declares the scoring contract and the enums that describe a winning hand: its shape, how it was
 * won, special timing, display titles and named hand types. ITilesPower takes two tile
 * collections, the win behaviors, a timing value and the counts of exposed and concealed kongs,
 * and returns one TilesPowerCalculation.
 */
using System.Collections.Generic;

/// <summary>
/// 计算胡牌番数
/// </summary>
public interface ITilesPower
{
    TilesPowerCalculation GetPower_All(List<int> uplist, List<int[]> downlist, List<PlayTile_Player_behavior> behaviors, PlayTile_Special_Timing timing, int mingGang, int anGang);
}

/// <summary>
/// 牌型
/// </summary>
public enum HuType
{
    Hu,
    ShiBaLuoHan,
    DuiDuiHu,
    JiangDui,
    YaoJiu,
    QiDui,
    LongQiDui,
}

/// <summary>
/// 胡牌方式
/// </summary>
public enum PlayTile_Player_behavior
{
    ZiMo,
    ZiMoGangKai,
    OtherPlayer_GangShangPao,
    OtherPlayer_QiangGang,
}

/// <summary>
/// 自摸的特殊时机
/// </summary>
public enum PlayTile_Special_Timing
{
    None,
    TianHu,
    DiHu,
    HaiDiLao,
}

/// <summary>
/// 胡牌特殊名称
/// </summary>
public enum PlayTile_Special_Title
{
    none,
    TianHu,
    DiHu,
    HaiDiLaoYue,
    GangShangKaiHua,
    GangShangPao,
    QiangGangHu,
}

/// <summary>
/// 胡牌名称
/// </summary>
public enum PlayTile_Win_type
{
    none,
    PingHu,
    YaoJiu,
    DuiDuiHu,
    JiangDui,
    ShiBaLuoHan,
    QiDui,
    LongQiDui,
    QingYiSe,
    QingYaoJiu,
    QingDui,
    QingShiBaLuoHan,
    QingQiDui,
    QingLongQi,
    JinGouDiao,
    QingJinGou,
    JiangJinGou,
}
