/*
 * Records a 查大叫 settlement. The factory stores the winners' power results and each player's coin
 * delta, and ToString labels one player from those two maps.
 */
using System.Collections.Generic;

/// <summary>
/// 查大叫
/// </summary>
public class PlayerGameAction_ChaDaJiao : IPlayerGameAction
{
    Dictionary<int, TilesPowerCalculation> winnerPower;
    Dictionary<int, long> change;

    public static PlayerGameAction_ChaDaJiao DaJiao(Dictionary<int, TilesPowerCalculation> winner, Dictionary<int, long> change)
    {
        PlayerGameAction_ChaDaJiao action = new PlayerGameAction_ChaDaJiao();
        action.winnerPower = winner;
        action.change = change;
        return action;
    }

    public Dictionary<int, long> GetPointChange()
    {
        return change;
    }

    /// <summary>
    /// An unlisted player gets an empty string. A winner reads 查大叫 whatever its delta, while any
    /// other player reads 被查大叫 only on a negative delta, such as -200; zero or positive stays
    /// empty.
    /// </summary>
    public string ToString(int playerID)
    {
        string str = string.Empty;
        if (change.ContainsKey(playerID))
        {
            if (winnerPower != null && winnerPower.ContainsKey(playerID))
            {
                str = "查大叫";
            }
            else if (change[playerID] < 0)
            {
                str = "被查大叫";
            }
        }
        return str;
    }
}
