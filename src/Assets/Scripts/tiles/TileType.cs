/// <summary>
/// 牌的花色
/// </summary>
public enum TileType
{
    None,
    Wan,
    Tong,
    Tiao,
    Feng,
    SanYuan,
    Hua,
}
