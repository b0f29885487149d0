/// <summary>
/// A tile's suit: Wan, Tong and Tiao are the Sichuan suits; Feng, SanYuan and Hua the honours and flowers
/// (SoundManager's default voices); None is no blank suit chosen.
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
