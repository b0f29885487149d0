/*
 * Records a winning-hand settlement: each winner's power result, exposed through TilesPowers, plus
 * every player's coin delta. ToString labels one player using both maps.
 */
using System.Collections.Generic;

/// <summary>
/// 胡牌
/// </summary>
public class PlayerGameAction_Hu : IPlayerGameAction
{
    Dictionary<int, TilesPowerCalculation> winnerPower;
    Dictionary<int, long> change;

    public Dictionary<int, TilesPowerCalculation> TilesPowers
    {
        get { return winnerPower; }
    }

    public static PlayerGameAction_Hu Hu(Dictionary<int, TilesPowerCalculation> powers, Dictionary<int, long> change)
    {
        PlayerGameAction_Hu action = new PlayerGameAction_Hu();
        action.winnerPower = powers;
        action.change = change;
        return action;
    }

    public Dictionary<int, long> GetPointChange()
    {
        return change;
    }

    public string ToString(int playerID)
    {
        bool ziMo = false;
        // If any winner's ZiMo is set, every losing player reads 被自摸, even when there are several
        // winners of mixed kinds; otherwise losers read 点炮.
        foreach (var power in winnerPower.Values)
        {
            ziMo |= power.ZiMo;
        }
        string str = string.Empty;
        // Winners are labelled from their own ZiMo flag regardless of their delta; a player who is
        // neither a winner nor has a negative delta gets an empty string.
        if (winnerPower.ContainsKey(playerID))
        {
            str = winnerPower[playerID].ZiMo ? "自摸" : "接炮";
        }
        else if (change.ContainsKey(playerID) && change[playerID] < 0)
        {
            str = ziMo ? "被自摸" : "点炮";
        }
        return str;
    }
}
