/*
 * Records a tax-refund settlement of coin deltas, and ToString labels each player by the sign of
 * their delta.
 */
using System.Collections.Generic;

/// <summary>
/// 退税
/// </summary>
public class PlayerGameAction_TuiShui : IPlayerGameAction
{
    Dictionary<int, long> change;

    public static PlayerGameAction_TuiShui TuiShui(Dictionary<int, long> change)
    {
        PlayerGameAction_TuiShui action = new PlayerGameAction_TuiShui();
        action.change = change;
        return action;
    }

    public Dictionary<int, long> GetPointChange()
    {
        return change;
    }

    public string ToString(int playerID)
    {
        string str = string.Empty;
        // A positive delta reads 退税 and a negative one reads 被退税; zero or an unlisted player gets
        // an empty string.
        if (change.ContainsKey(playerID))
        {
            if (change[playerID] > 0)
            {
                str = "退税";
            }
            else if (change[playerID] < 0)
            {
                str = "被退税";
            }
        }
        return str;
    }
}
