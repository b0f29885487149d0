/*
 * The game asks a decision maker for a choice through a Get method and hands it a setter object,
 * and the maker answers later by calling the matching Set method on that object with the player's
 * id and its choice. The answer is not a return value, so it may come from input or from code at
 * any later time. Choosing a blank type and choosing the tiles to swap each have their own
 * narrower setter interface.
 */
using System.Collections.Generic;

/// <summary>
/// 玩家决策(本地玩家或电脑)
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
/// 设置玩家决策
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
/// 设置定缺
/// </summary>
public interface IGameSetDecisionBlankType
{
    void SetPlayerBlankType(int player, TileType type);
}

/// <summary>
/// 设置换三张
/// </summary>
public interface ISetPlayerChooseTiles
{
    void SetPlayerChooseTiles(int id, List<int> list);
}

/// <summary>
/// 选择换三张的牌
/// </summary>
public interface IGetPlayerChooseTiles
{
    void GetPlayerChooseTiles(ISetPlayerChooseTiles setPlayerChooseTiles);
}
