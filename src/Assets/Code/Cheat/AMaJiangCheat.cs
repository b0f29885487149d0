/*
 * Rigs mahjong deals and AI choices using the local player's stored win record. Win and lose
 * points from GameWinRateRecord give an overall ratio and a recent ratio. GetCheatChance blends
 * them into a chance to favour the player, and GetAICheatChance into a chance to favour the AI,
 * each scaled by the room's bet level. GetGameStartTilesWall rolls these chances to choose which
 * seats get stacked hands and passes per-seat roll callbacks to the subclass's
 * CreatGameStartTilesWall; when stacking is off it shuffles instead. IsPlayerNeedThisTile reads
 * localPlayerNeedTile, which only reflects the most recent UpdatePlayerNeed call.
 */
using System.Collections.Generic;
using UnityEngine;

abstract class AMaJiangCheat
{

    protected GameInfo gameInfo;
    /// <summary>
    /// Maps tile type to tile number to accumulated weight. Having a key means the player wants
    /// that tile, and the weight ranks how much.
    /// </summary>
    protected Dictionary<TileType, Dictionary<int, int>> localPlayerNeedTile = new Dictionary<TileType, Dictionary<int, int>>();



    public AMaJiangCheat(GameInfo info)
    {
        this.gameInfo = info;
    }

    protected abstract int[] CreatGameStartTilesWall(int DeclarerPlayerID, Dictionary<int, GameEvent<float, bool>> CheatPlayerID, int[] tiles, int tileCount);

    protected float EmergencyProtection
    {
        get
        {
            // Bet levels 0 to 2 scale the base threshold, and any other level leaves it unscaled.
            // With the defaults, level 1 gives 0.3 × 0.6 = 0.18.
            float val = GameDefine.EMERGENCY_PROTECTION_WINRATE;
            switch (gameInfo.BetLevel)
            {
                case 0: val *= GameDefine.ROOM_CHEAT_MODULUS_LOW; break;
                case 1: val *= GameDefine.ROOM_CHEAT_MODULUS_MID; break;
                case 2: val *= GameDefine.ROOM_CHEAT_MODULUS_HIGH; break;
            }
            return val;
        }
    }
    
    protected float GetPlayerWinRate()
    {
        // This is a ratio, not a fraction, so it can exceed 1. For example, 60000 won against
        // 30000 lost gives 2.0. Clamping the divisor to at least 1 avoids dividing by zero.
        float val = (float)GameWinRateRecord.Instance.RecordWin / Mathf.Max(1f, GameWinRateRecord.Instance.RecordLose);
        Debug.LogWarning("玩家总体的胜率 :  " + val);
        return val;
    }
    protected float GetPlayerLatelyWinRate()
    {
        float win = 0;
        float lose = 0;
        List<long> records;

        records = GameWinRateRecord.Instance.GetLatelyWinRateRecord();
        // Positive entries add to win and negative entries add their size to lose. Zero entries
        // change neither. The default record of a single −30000 entry gives 0 / 30000 = 0.
        for (int i = 0; i < records.Count; i++)
        {
            var it = records[i];
            if (it > 0)
            {
                win += it;
            }
            else
            {
                lose -= it;
            }
        }

        float val = win / Mathf.Max(1L, lose);

        Debug.LogWarning("玩家近期的胜率 :  win/lose:" + win + "/" + lose + "=" + val);

        return val;
    }

    protected float GetCheatChance()
    {
        float val;


        // A lower ratio gives a bigger term, and a ratio above 1 makes the term negative. Recent
        // counts 0.6 and overall 0.4. Example: recent 0.5 and overall 0.25 give 0.3 + 0.3 = 0.6,
        // the square root gives about 0.775, and level 0 gives about 0.62.
        float Lately = Mathf.Min(1 ,(1 - GetPlayerLatelyWinRate())) *GameDefine.LATELY_WINRATE_EFFECT;
        float Record = Mathf.Min(1, (1 - GetPlayerWinRate())) * (1 - GameDefine.LATELY_WINRATE_EFFECT);

        val = Record + Lately;

        Debug.LogWarning("需要作弊的初步概率 :  lately + all:" + Lately + "+" + Record + "=" + val);

        // Negative sums become 0 before the curve. An exponent below 1 lifts small chances, for
        // example 0.25 becomes 0.5.
        val = Mathf.Pow(Mathf.Max(0,val), GameDefine.CHEAT_CURVE);

        val = Mathf.Min(val, 1);

        switch (gameInfo.BetLevel)
        {
            case 0: val *= GameDefine.ROOM_CHEAT_MODULUS_LOW; break;
            case 1: val *= GameDefine.ROOM_CHEAT_MODULUS_MID; break;
            case 2: val *= GameDefine.ROOM_CHEAT_MODULUS_HIGH; break;
        }
        Debug.LogWarning(gameInfo.BetLevel+ "房间 需要作弊的概率 result:" + val);
        return val;
    }

    protected float GetAICheatChance()
    {
        float val;

        // Unlike the player chance, this uses the ratios directly, so the AI chance rises as the
        // player wins more.
        float Lately = GetPlayerLatelyWinRate() * GameDefine.LATELY_WINRATE_EFFECT;
        float Record = GetPlayerWinRate() * (1 - GameDefine.LATELY_WINRATE_EFFECT);

        val = Record + Lately;

        Debug.LogWarning("需要Ai作弊的初步概率 :  lately + all:" + Lately + "+" + Record + "=" + val);

        // log10(val³) equals 3·log10(val). It is negative below a ratio of 1, zero at 1 and
        // positive above it. For example, a ratio of 2 gives about 0.903.
        val = Mathf.Log10(Mathf.Pow(val, GameDefine.AI_GOODTILES_EFFECT));


        switch (gameInfo.BetLevel)
        {
            // Scales by one minus the room multiplier, so higher bet levels favour the AI more.
            // Continuing the example, level 0 gives 0.903 × 0.2 ≈ 0.18.
            case 0: val *= (1- GameDefine.ROOM_CHEAT_MODULUS_LOW); break;
            case 1: val *= (1 - GameDefine.ROOM_CHEAT_MODULUS_MID); break;
            case 2: val *= (1 - GameDefine.ROOM_CHEAT_MODULUS_HIGH); break;
        }
        Debug.LogWarning(gameInfo.BetLevel + "房间 需要Ai作弊的概率 result:" + val);
        return val;
    }

    protected bool NeedCheat(float change)
    {
        // Raising a chance between 0 and 1 to a power above 1 lowers it. For example, chance 0.64
        // with change 2 becomes 0.41.
        return Random.value < Mathf.Pow(GetCheatChance(), change);
    }
    protected bool NeedCheat()
    {
        return NeedCheat(1f);
    }
    protected bool NeedAICheat(float change)
    {
        // The AI chance is capped at AI_MAX_CHEAT_CHANCE before the exponent is applied.
        return Random.value < Mathf.Pow(Mathf.Min(GameDefine.AI_MAX_CHEAT_CHANCE , GetAICheatChance()), change);
    }
    protected bool IsPlayerNeedThisTile(int tileID)
    {
        TileType tileType = TileTool.GetTileType(tileID);
        int tileNumber = TileTool.GetTileNumber(tileID);
        // The tile type and number must both have been signed. The weight plays no part here.
        if (localPlayerNeedTile.ContainsKey(tileType) && localPlayerNeedTile[tileType].ContainsKey(tileNumber))
        {
            return true;
        }
        return false;
    }
    protected void SignPlayerNeed(TileType tileType,int number,int weight)
    {
        if (!localPlayerNeedTile.ContainsKey(tileType))
        {
            localPlayerNeedTile.Add(tileType, new Dictionary<int, int>());
        }
        if (!localPlayerNeedTile[tileType].ContainsKey(number))
        {
            localPlayerNeedTile[tileType].Add(number, 0);
        }

        // Weights add up, so a number signed twice holds the sum of both weights.
        localPlayerNeedTile[tileType][number] += weight;
    }
    internal int[] GetGameStartTilesWall(int DeclarerPlayerID, int[] tiles, int tileCount)
    {
        // This array is only used by the shuffle branch; the stacked branch replaces it with the
        // subclass's result.
        int[] tilesGameWall = new int[TilesAssetManager.AllCount];//要发的牌
        if (GameDefine.PLAYER_DEALTILES_GOODLUCK)
        {

            Dictionary<int, GameEvent<float, bool>> CheatPlayerID = new Dictionary<int, GameEvent<float, bool>>();


            if (NeedCheat(1))
            {
                // Seat 0 is the local player. The stored callback lets the subclass roll again per
                // tile with its own exponent.
                CheatPlayerID.Add(0, new GameEvent<float, bool>(NeedCheat));
            }
            if (NeedAICheat(1))
            {
                List<int> TableRandom = new List<int>();
                // AI seats 1 to MAX_PLAYER−1 are taken in random order. The first is added once
                // the opening roll passes. Each later one needs a roll with exponent 4 × current
                // entries, which counts seat 0 if it was added; with only AI seats that is 4, then
                // 8.
                for (int i = 1; i < GameDefine.MAX_PLAYER; i++)
                {
                    TableRandom.Add(i);
                }
                while (TableRandom.Count > 0)
                {
                    int playerID = TableRandom[UnityEngine.Random.Range(0 , TableRandom.Count)];
                    CheatPlayerID.Add(playerID, new GameEvent<float, bool>(this.NeedAICheat));
                    TableRandom.Remove(playerID);
                    Debug.LogWarning(playerID + " Ai 作弊");
                    if (!NeedAICheat(4f*CheatPlayerID.Count))
                    {
                        break;
                    }
                }
            }
            tilesGameWall = CreatGameStartTilesWall(DeclarerPlayerID, CheatPlayerID, tiles, tileCount);
        }
        else
        {
            // Fills each slot from a random remaining tile. tiles must hold at least AllCount
            // entries, or indexing the emptied list throws.
            List<int> TilesTemp = new List<int>(tiles);
            for (int i = 0; i < tilesGameWall.Length; i++)
            {
                int rand = UnityEngine.Random.Range(0, TilesTemp.Count);
                tilesGameWall[i] = TilesTemp[rand];
                TilesTemp.RemoveAt(rand);
            }
        }

        return tilesGameWall;
    }
    internal abstract void UpdatePlayerNeed();
    internal abstract int GetAIDiscard(int[] tiles);
    internal abstract bool GetAIChi(int tile);
    internal abstract bool GetAIPeng(int tile);
    internal abstract bool GetAIGang(int tile);
    internal abstract bool GetAIHu(int tile);
    internal abstract bool GetAIHu();

}
