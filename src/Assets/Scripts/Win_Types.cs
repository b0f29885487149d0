using System.Collections.Generic;

/// <summary>
/// Counts the fan of a winning hand (DoubleTypeTool).
/// </summary>
public interface ITilesPower
{
    TilesPowerCalculation GetPower_All(List<int> uplist, List<int[]> downlist, List<PlayTile_Player_behavior> behaviors, PlayTile_Special_Timing timing, int mingGang, int anGang);
}

/// <summary>
/// Pattern of a winning hand.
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
/// How the winning tile came: self-drawn, self-drawn after a kong, after another's kong, robbing a kong.
/// </summary>
public enum PlayTile_Player_behavior
{
    ZiMo,
    ZiMoGangKai,
    OtherPlayer_GangShangPao,
    OtherPlayer_QiangGang,
}

/// <summary>
/// Special moment of a self-drawn win.
/// </summary>
public enum PlayTile_Special_Timing
{
    None,
    TianHu,
    DiHu,
    HaiDiLao,
}

/// <summary>
/// Special title shown with a win.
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
/// Name of a winning hand.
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
