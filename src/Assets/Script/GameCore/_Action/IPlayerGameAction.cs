using System.Collections.Generic;

/// <summary>
/// A line of the round's log: who gained or lost how much gold, and its label for a player.
/// </summary>
public interface IPlayerGameAction
{
    Dictionary<int, long> GetPointChange();

    string ToString(int playerID);
}
