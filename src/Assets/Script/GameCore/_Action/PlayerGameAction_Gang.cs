/*
 * Records a kong settlement with its kind and the coin deltas. ToString turns the sign of a
 * player's delta into the kind's name, or into that name with 被 in front. The kind is readable
 * through Type.
 */
using System.Collections.Generic;

/// <summary>
/// 杠
/// </summary>
public class PlayerGameAction_Gang : IPlayerGameAction
{
    public enum GangType
    {
        MingGang,
        AnGang,
        BuGang,
    }

    GangType type;
    Dictionary<int, long> change;

    public GangType Type
    {
        get { return type; }
    }

    public static PlayerGameAction_Gang Gang(Dictionary<int, long> change, GangType type)
    {
        PlayerGameAction_Gang action = new PlayerGameAction_Gang();
        action.change = change;
        action.type = type;
        return action;
    }

    public Dictionary<int, long> GetPointChange()
    {
        return change;
    }

    public string ToString(int playerID)
    {
        string name = string.Empty;
        switch (type)
        {
            case GangType.MingGang:
                name = "明杠";
                break;
            case GangType.AnGang:
                name = "暗杠";
                break;
            case GangType.BuGang:
                name = "补杠";
                break;
        }
        string str = string.Empty;
        if (change.ContainsKey(playerID))
        {
            // A positive delta gives the name and a negative one adds 被, so -2 under AnGang reads
            // 被暗杠; a zero delta or an unlisted player gives an empty string.
            if (change[playerID] > 0)
            {
                str = name;
            }
            else if (change[playerID] < 0)
            {
                str = "被" + name;
            }
        }
        return str;
    }
}
