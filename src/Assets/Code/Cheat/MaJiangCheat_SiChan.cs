/*
 * Rigging for a 13-tile-hand variant. When a cheat roll passes, the AI turns down chi, peng, gang
 * and hu on tiles the local player is marked as needing. Gang and tiled hu are also always refused
 * while the player's recent ratio is below the emergency threshold. GetAIDiscard, on a harder
 * roll, returns the needed tile with the highest weight, or −1. CreatGameStartTilesWall builds a
 * suit-biased hand for each chosen seat and lays those hands into a 52-slot deal order from the
 * declarer. UpdatePlayerNeed marks the hand's tiles and their neighbours.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class MaJiangCheat_SiChan : AMaJiangCheat
{
    public MaJiangCheat_SiChan(GameInfo info) : base(info)
    {
    }
    /// <summary>
    /// Seat 0 is the local player.
    /// </summary>
    public PlayerInfo LocalPlayer { get { return gameInfo.playerInfos[0]; } }
    internal override bool GetAIChi(int tile)
    {
        if (NeedCheat())
        {
            if (IsPlayerNeedThisTile(tile))
            {
                return false;
            }
        }
        return true;
    }
    internal override int GetAIDiscard(int[] tiles)
    {
        int val = -1;

        // Exponent 2 makes this rarer than the plain roll. Ties keep the earlier tile because the
        // comparison is strict.
        if (NeedCheat(2))//丢他的牌
        {
            foreach (var it in tiles)
            {
                if (IsPlayerNeedThisTile(it))
                {
                    if (val < 0)
                    {
                        val = it;
                    }
                    else
                    {
                        if (localPlayerNeedTile[
                            TileTool.GetTileType(it)][TileTool.GetTileNumber(it)]
                            >
                            localPlayerNeedTile[
                                TileTool.GetTileType(val)][TileTool.GetTileNumber(val)])
                        {
                            val = it;
                        }
                    }
                }
            }

        }

        return val;
    }
    internal override bool GetAIGang(int tile)
    {
        if (GetPlayerLatelyWinRate() < EmergencyProtection)//应急保护
        {
            return false;
        }
        if (NeedCheat())
        {
            if (IsPlayerNeedThisTile(tile))
            {
                return false;
            }
        }
        return true;
    }
    internal override bool GetAIHu(int tile)
    {
        if (GetPlayerLatelyWinRate() < EmergencyProtection)//应急保护
        {
            return false;
        }
        if (NeedCheat())
        {
            if (IsPlayerNeedThisTile(tile))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// With no tile given, hu is refused whenever the cheat roll passes, whatever the player needs.
    /// </summary>
    internal override bool GetAIHu()
    {
        if (GetPlayerLatelyWinRate() < EmergencyProtection)//应急保护
        {
            return false;
        }
        if (NeedCheat())
        {
            return false;
        }
        return true;
    }
    internal override bool GetAIPeng(int tile)
    {
        // Same odds as NeedCheat(), rolled inline.
        float cheat = GetCheatChance();
        if (UnityEngine.Random.value < cheat)
        {
            if (IsPlayerNeedThisTile(tile))
            {
                return false;
            }
        }
        return true;
    }


    protected override int[] CreatGameStartTilesWall(int DeclarerPlayerID, Dictionary<int, GameEvent<float, bool>> CheatPlayerID, int[] tiles, int tileCount)
    {
        List<int> tileTemp = new List<int>(tiles);

        // Buckets the pool by type as Tile objects. It is updated together with tileTemp so a
        // dealt tile leaves both.
        Dictionary<TileType, List<Tile>> sameType = new Dictionary<TileType, List<Tile>>();
        foreach (var it in tileTemp)
        {
            var type = TileTool.GetTileType(it);
            if (!sameType.ContainsKey(type))
            {
                sameType.Add(type, new List<Tile>());
            }
            sameType[type].Add(TileTool.GetTile(it));
        }

        Dictionary<int, List<int>> playerGetTiles = new Dictionary<int, List<int>>();

        foreach (var it in CheatPlayerID.Keys)
        {
            playerGetTiles.Add(it, new List<int>());
            Dictionary<TileType, List<int>> playerHad = new Dictionary<TileType, List<int>>();
            TileType fillType = TileType.None;
            // Slot 0 is always a random pool tile. Slots 1 to tileCount−1, on a 0.75 roll, use the
            // type this seat holds most, with ties going to the later type. A further exponent-2
            // roll looks for a pooled copy of a tile already held, and the last match wins.
            // Otherwise a random tile of that type is used if any remain.
            for (int i = 0; i < 13; i++)
            {
                Tile result = null;

                if (i > 0 && i < tileCount)
                {
                    if (CheatPlayerID[it].Invoke(0.75f))
                    {
                        // Starts from the first bucket key, which is used when the seat holds
                        // nothing yet.
                        TileType best = (new List<TileType>(sameType.Keys))[0];
                        int bestCount = 0;

                        foreach (var jt in playerHad.Keys)
                        {
                            if (playerHad[jt].Count >= bestCount)
                            {
                                bestCount = playerHad[jt].Count;
                                best = jt;
                            }
                        }
                        if (CheatPlayerID[it].Invoke(2f))
                        {
                            foreach (var jt in playerHad[best])
                            {
                                foreach (var kt in TilesAssetManager.Instance.SameTile[TileTool.GetTile(jt)])
                                {
                                    if (tileTemp.Contains(kt.ID))
                                    {
                                        result = kt;
                                    }
                                }
                            }
                        }
                        if (result == null && sameType[best].Count > 0)
                        {
                            result = sameType[best][UnityEngine.Random.Range(0, sameType[best].Count)];
                        }

                    }
                }
                else if (i >= tileCount)
                {
                    // The fill type is chosen once, as the largest remaining bucket, and reused
                    // for every later slot.
                    if (i == tileCount)
                    {
                        int maxTemp = 0;
                        foreach (var jt in sameType.Keys)
                        {
                            if (sameType[jt].Count >= maxTemp)
                            {
                                maxTemp = sameType[jt].Count;
                                fillType = jt;
                            }
                        }
                    }
                    result = sameType[fillType][UnityEngine.Random.Range(0, sameType[fillType].Count)];


                }

                if (result == null)
                {
                    // The fallback is any tile from the whole pool.
                    result = TileTool.GetTile(tileTemp[UnityEngine.Random.Range(0, tileTemp.Count)]);
                }
                playerGetTiles[it].Add(result.ID);
                // Removing the tile from both pools means it cannot be handed out twice.
                tileTemp.Remove(result.ID);
                sameType[result.Type].Remove(result);
                if (!playerHad.ContainsKey(result.Type))
                {
                    playerHad.Add(result.Type, new List<int>());
                }
                playerHad[result.Type].Add(result.ID);


            }

        }



        List<int> tilesWall = new List<int>();
        // There are 52 slots, 13 per seat. In rounds 0 to 2 (slots 0–47), seatOffset = Playeri /
        // 4, so seats get blocks of four. Round 3 gives one tile each by Rank. Examples: i=21 is
        // Playeri 5, offset 1; i=50 is offset 2; both count from the declarer.
        for (int i = 0; i < 52; i++)
        {
            int Rank = i % 4;
            int Playeri = i % 16;
            int Round = (i - Playeri) / 16;

            int seatOffset = 0;
            int tileID = 0;
            if (Round < 3)
            {
                seatOffset = (Playeri - Rank) / 4;
            }
            else
            {
                seatOffset = Rank;
            }
            int needID = (DeclarerPlayerID + seatOffset) % GameDefine.MAX_PLAYER;
            // A stacked seat gets its prepared tiles in random order, and any other seat draws
            // from the pool.
            if (playerGetTiles.ContainsKey(needID))
            {
                tileID = playerGetTiles[needID][UnityEngine.Random.Range(0, playerGetTiles[needID].Count)];
                playerGetTiles[needID].Remove(tileID);
            }
            else
            {
                tileID = tileTemp[UnityEngine.Random.Range(0, tileTemp.Count)];
                tileTemp.Remove(tileID);
            }
            tilesWall.Add(tileID);
        }
        // The rest of the pool follows the 52 dealt tiles in random order.
        while (tileTemp.Count > 0)
        {
            int last = tileTemp[UnityEngine.Random.Range(0, tileTemp.Count)];
            tilesWall.Add(last);
            tileTemp.Remove(last);
        }
        return tilesWall.ToArray();
    }

    internal override void UpdatePlayerNeed()
    {
        // Rebuilt from scratch on every call.
        localPlayerNeedTile.Clear();
        foreach (var it in LocalPlayer.tilesHand)
        {
            Tile jt = TileTool.GetTile(it);
            if (jt.Type != LocalPlayer.blankTileType)
            {
                SignPlayerNeed(jt.Type, jt.TypeID, 2);
                // Neighbours are found by scanning the type's assets for TypeID ±1. For example,
                // holding a 5 gives 5 weight 2 and each matching 4 or 6 asset weight 1.
                foreach (var kt in TilesAssetManager.Instance.Tiles[jt.Type].tileAssets)
                {
                    if (jt.TypeID - 1 == kt.TypeID || jt.TypeID + 1 == kt.TypeID)
                    {
                        SignPlayerNeed(jt.Type, kt.TypeID, 1);
                    }
                }
            }
        }
    }
}
