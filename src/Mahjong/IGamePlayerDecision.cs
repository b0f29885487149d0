using System.Collections.Generic;

/// <summary>
/// A seat's decision maker (the local player or the computer): the play states ask it, it answers through the channel it is given.
/// </summary>
public interface IGamePlayerDecision
{
    void Init();

    void Init(PlayerInfo info, GameInfo gameinfo);

    void GetPlayerBlankType(IGameSetDecisionBlankType setDecision);

    void GetPlayerDiscard(IGameSetDecision setDecision);

    void GetPlayerHu(IGameSetDecision setDecision);

    void GetPlayerHu(int tileID, IGameSetDecision setDecision);

    void GetPlayerPeng(int tileID, IGameSetDecision setDecision);

    void GetPlayerGang(List<int[]> gangTiles, IGameSetDecision setDecision);
}

/// <summary>
/// The answer channel of a play state.
/// </summary>
public interface IGameSetDecision
{
    void SetPlayerHu(int player, bool decision);

    void SetPlayerPeng(int player, bool decision);

    void SetPlayerGang(int player, int[] tiles, bool decision);

    void SetPlayerAnGang(int playerID, int[] tiles, bool decision);

    void SetPlayerMingGang(int player, int[] tiles, bool decision);

    void SetPlayerChi(int player, int[] tilesChi, bool decision);

    void SetPlayerDiscard(int playerID, int tileID);
}

/// <summary>
/// The answer channel of the blank-suit choice (定缺).
/// </summary>
public interface IGameSetDecisionBlankType
{
    void SetPlayerBlankType(int player, TileType type);
}

/// <summary>
/// The answer channel of the three-tile swap (换三张).
/// </summary>
public interface ISetPlayerChooseTiles
{
    void SetPlayerChooseTiles(int id, List<int> list);
}

/// <summary>
/// A decision maker that chooses the three tiles to swap.
/// </summary>
public interface IGetPlayerChooseTiles
{
    void GetPlayerChooseTiles(ISetPlayerChooseTiles setPlayerChooseTiles);
}
