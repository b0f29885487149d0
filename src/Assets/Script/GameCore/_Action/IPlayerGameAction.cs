/*
 * The contract for a scored round event: per-player coin deltas and a display label.
 */
using System.Collections.Generic;

/// <summary>
/// 牌局记录:金币变化及显示文字
/// </summary>
public interface IPlayerGameAction
{
    Dictionary<int, long> GetPointChange();

    string ToString(int playerID);
}
