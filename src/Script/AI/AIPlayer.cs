/*
 * Picks the moves of a computer player in a mahjong game: the blank suit, discards, and whether to
 * peng, gang or hu. For a discard, BaseAI rebuilds card objects from the sorted hand and takes
 * sequences and then triplets out of the unlocked list. It then gives each remaining card an outLv
 * score, and GetOutCard plays a card with the highest score. Init(info, gameinfo) must run first,
 * because nearly every decision reads my or desk.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIPlayer:IGamePlayerDecision,IGetPlayerChooseTiles
{
    /// <summary>
    /// Compared with AI_LEVEL_FOUR in FindAB to choose between counting seen tiles and counting
    /// tiles left in the wall.
    /// </summary>
    int nowAILv;
    private const int AI_LEVEL_THREE = 3;
    private const int AI_LEVEL_FOUR = 4;
    private const int AI_LEVEL_FIVE = 5;
    private const int AI_LEVEL_SIX = 6;

    int initCount = 0;
    private PlayerInfo my;
    private GameInfo desk;
    /// <summary>
    /// Both lists hold the same CardInf objects, so a lock flag or outLv set through one list shows
    /// through the other.
    /// </summary>
    List<CardInf> handCardList = new List<CardInf>();
    /// <summary>
    /// Holds only cards not yet used in a sequence or triplet; only these can be scored and
    /// discarded.
    /// </summary>
    List<CardInf> ulockCardList = new List<CardInf>();

    public AIPlayer()
    {

    }
    public void Init(PlayerInfo info)
    {
        my = info;
        initCount++;
    }

    public void Init(PlayerInfo info, GameInfo gameinfo)
    {
        Init(info);
        desk = gameinfo;
    }

    public void InitCardList()
    {
        handCardList.Clear();
        ulockCardList.Clear();
        // Works on a sorted copy, so the hand itself is not reordered and the sequence search can
        // scan forward.
        List<int> tile = new List<int>(my.tilesHand);
        tile.Sort();
        foreach (int ID in tile)
        {
            CardInf ci = new CardInf(ID);
            handCardList.Add(ci);
            ulockCardList.Add(ci);
        }
    }

    /// <summary>
    /// Order matters: sequences are locked before triplets, and the pair marks from SetEELv must
    /// exist before Find_AC_and_AB_SetLv turns them into levels.
    /// </summary>
    public void BaseAI()
    {
        InitCardList();
        LockABC(handCardList);
        LockDDD();
        SetEELv();
        Find_AC_and_AB_SetLv();
    }

    /// <summary>
    /// The highest outLv wins, and ties prefer a card whose num modulo 9 is 1 or 0. For example,
    /// among 5 Tong and 9 Wan both at level 13, 9 Wan is returned.
    /// </summary>
    int GetOutCard()
    {
        List<CardInf> maxLvCard = new List<CardInf>();
        int maxLv = 0;
        foreach (CardInf ci in ulockCardList)
        {
            if (maxLv < ci.outLv)
                maxLv = ci.outLv;
        }
        foreach (CardInf ci in ulockCardList)
        {
            if (maxLv == ci.outLv)
                maxLvCard.Add(ci);
        }
        foreach (CardInf ci in maxLvCard)
        {
            if (ci.num % 9 == 1 || ci.num % 9 == 0)
                return ci.ID;
        }
        return maxLvCard[0].ID;
    }

    public void LockABC(List<CardInf> ciList)
    {
        foreach (CardInf ci in ciList)
        {
            if (!ci.is_lock)
            {
                LockABCOneFromUlock(ci);
            }
        }
    }

    public void LockABCOneFromUlock(CardInf ci)
    {
        // Collects ci plus two forward cards of the same type whose num values each go up by one,
        // such as 3,4,5.
        CardInf[] findList = new CardInf[3];
        int findIndex = 0;
        findList[0] = ci;
        int nowIndex = 1;
        while (nowIndex < ulockCardList.Count)
        {
            if (findList[findIndex].type == ulockCardList[nowIndex].type
                            && findList[findIndex].num + 1 == ulockCardList[nowIndex].num)
            {
                findIndex++;
                findList[findIndex] = ulockCardList[nowIndex];
                if (findIndex == 2)
                {
                    foreach (CardInf item in findList)
                    {
                        item.is_lock = true;
                        // Locked cards leave ulockCardList at once, so later searches cannot reuse
                        // them.
                        ulockCardList.Remove(item);
                    }
                    break;
                }
            }
            nowIndex++;
        }
    }
    public void LockDDD()
    {
        foreach (CardInf ci in handCardList)
        {
            if (!ci.is_lock)
            {
                LockDDDFromUlock(ci);
            }
        }
    }

    public void LockDDDFromUlock(CardInf card)
    {
        CardInf[] findList = new CardInf[3];
        int findIndex = 0;
        findList[0] = card;
        foreach (CardInf ci in ulockCardList)
        {
            // A match needs the same type and num as the last card found and a different ID, so
            // the card never matches itself.
            if (findList[findIndex].type == ci.type
                           && findList[findIndex].num == ci.num && card.ID != ci.ID)
            {
                findIndex++;
                findList[findIndex] = ci;
                if (findIndex == 2)
                {
                    foreach (CardInf item in findList)
                    {
                        item.is_lock = true;
                        ulockCardList.Remove(item);
                    }
                    break;
                }
            }
        }

    }
    public void SetEELv()
    {
        foreach (CardInf ci in handCardList)
        {
            if (!ci.is_lock)
                SetEEFromUnlock(ci);
        }
    }

    /// <summary>
    /// An unlocked card with a same-type, same-num partner gets level 1 along with its partner. A
    /// card with no partner gets 2, unless an earlier partner already set it to 1.
    /// </summary>
    void SetEEFromUnlock(CardInf card)
    {
        foreach (CardInf ci in ulockCardList)
        {
            if (card.num == ci.num && card.type == ci.type && card.ID != ci.ID)
            {
                card.outLv = 1;
                ci.outLv = 1;
            }
        }
        card.outLv = card.outLv == 1 ? card.outLv : 2;
    }
    void Find_AC_and_AB_SetLv()
    {
        foreach (CardInf ci in ulockCardList)
        {
            // FindAC is tried only when FindAB finds nothing. A card with neither neighbour goes
            // from pair level 1 to 3, or from lone level 2 to 13, the largest value here, so lone
            // cards are discarded first.
            if (!FindAB(ci) && !FindAC(ci))
            {
                if (ci.outLv == 1)
                {
                    ci.outLv = 3;
                }
                else if (ci.outLv == 2)
                {
                    ci.outLv = 13;
                }
            }
        }
    }

    /// <summary>
    /// Looks for the next card up in the same type. On a match, outCount measures how many tiles
    /// that would finish the pair are already gone.
    /// </summary>
    bool FindAB(CardInf ci)
    {
        CardInf findCardInf = null;
        int outCount = 0;
        foreach (CardInf item in ulockCardList)
        {
            if (ci.type == item.type && ci.num + 1 == item.num)
            {
                findCardInf = item;
                break;
            }
        }
        if (findCardInf == null)
            return false;
        if (nowAILv < AI_LEVEL_FOUR)
        {
            // At an edge, num modulo 9 is 1 or 8, only one side can finish the pair, so 4 is
            // added. With two copies of num+2 seen, outCount is 6.
            if (ci.num % 9 == 1)
            {
                outCount = 4 + FindCountOfOutCardFromTable(ci.type, ci.num + 2) + FindCountOfOutCarFromPlayerShoW(ci.type, ci.num + 2);
            }
            else if (ci.num % 9 == 8)
            {
                outCount = 4 + FindCountOfOutCardFromTable(ci.type, ci.num - 1) + FindCountOfOutCarFromPlayerShoW(ci.type, ci.num - 1);
            }
            else
            {
                outCount = FindCountOfOutCardFromTable(ci.type, ci.num + 2) + FindCountOfOutCarFromPlayerShoW(ci.type, ci.num + 2)
                    + FindCountOfOutCardFromTable(ci.type, ci.num - 1) + FindCountOfOutCarFromPlayerShoW(ci.type, ci.num - 1);
            }
        }
        else
        {
            // Here outCount is 4 minus the copies still in the wall for each side, so fewer copies
            // left gives a larger count.
            if (ci.num % 9 == 1)
            {
                outCount = 4 + (4 - FincCountOfOutCardFromLeft(ci.type, ci.num + 2));
            }
            else if (ci.num % 9 == 8)
            {
                outCount = 4 + (4 - FincCountOfOutCardFromLeft(ci.type, ci.num - 1));
            }
            else
            {
                outCount = 4 - FincCountOfOutCardFromLeft(ci.type, ci.num - 1) + 4 - FincCountOfOutCardFromLeft(ci.type, ci.num + 2);
            }
        }

        SetNearCardOutLvWithOutCount(outCount, ci);
        SetNearCardOutLvWithOutCount(outCount, findCardInf);
        return true;
    }

    bool FindAC(CardInf ci)
    {
        CardInf findCardInf = null;
        int outCount = 0;
        foreach (CardInf item in ulockCardList)
        {
            if (ci.type == item.type && ci.num + 2 == item.num)
            {
                findCardInf = item;
                break;
            }
        }
        if (findCardInf == null)
            return false;
        // A gap pair such as 3 and 5 has one finishing tile, so 4 is added to the discard count of
        // num+1.
        outCount = 4 + FindCountOfOutCardFromTable(ci.type, ci.num + 1);
        SetNearCardOutLvWithOutCount(outCount, ci);
        SetNearCardOutLvWithOutCount(outCount, findCardInf);
        return true;
    }

    int FindCountOfOutCardFromTable(TileType type, int cardNum)
    {
        int count = 0;
        foreach (int ID in desk.tilesDiscard)
        {
            if (TileTool.GetTileType(ID) == type && TileTool.GetTileNumber(ID) == cardNum)
                count++;
        }
        return count;
    }

    int FindCountOfOutCarFromPlayerShoW(TileType type, int cardNum)
    {
        int count = 0;
        foreach (PlayerInfo player in desk.playerInfos)
        {
            foreach (int[] tiles in player.tilesShow)
            {
                foreach (int ID in tiles)
                {
                    if (TileTool.GetTileType(ID) == type && TileTool.GetTileNumber(ID) == cardNum)
                        count++;
                }
            }
        }
        return count;
    }

    int FincCountOfOutCardFromLeft(TileType type, int cardNum)
    {
        int count = 0;
        // Only the part of the wall from tileIndex onward is counted.
        for (int i = desk.tileIndex; i < desk.tileWallArray.Length; i++)
        {
            if (TileTool.GetTileType(desk.tileWallArray[i]) == type && TileTool.GetTileNumber(desk.tileWallArray[i]) == cardNum)
                count++;
        }
        return count;
    }

    /// <summary>
    /// A value outside 0..8 has no entry in levelList and leaves the level unchanged.
    /// </summary>
    public void SetNearCardOutLvWithOutCount(int outCount, CardInf ci)
    {
        if (outCount < 0 || outCount > 8)
            return;
        int[] levelList = { 4, 5, 6, 7, 8, 9, 10, 11, 12 };
        // Pair levels 1 and 3 become 3. Lone level 2, or any level above the table value, drops to
        // levelList[outCount]. With outLv 2 and outCount 3 the result is 7. A lower level already
        // set stays, so a card in two partial groups keeps the better score.
        ci.outLv = (ci.outLv == 1 || ci.outLv == 3) ? 3 : ci.outLv > levelList[outCount] || ci.outLv == 2 ? levelList[outCount] : ci.outLv;
    }

    public void GetPlayerBlankType(IGameSetDecisionBlankType setDecision)
    {
        Dictionary<TileType, int> CardNumList = new Dictionary<TileType, int>();
        List<TileType> haveCardType = new List<TileType>() { TileType.Wan, TileType.Tong, TileType.Tiao };
        foreach (int tileId in my.tilesHand)
        {
            TileType tempTileType = TileTool.GetTileType(tileId);
            // The first tile of a type removes that type from haveCardType, leaving only the types
            // absent from the hand.
            if (!CardNumList.ContainsKey(tempTileType))
            {
                CardNumList.Add(tempTileType, 1);
                if (haveCardType.Contains(tempTileType))
                    haveCardType.Remove(tempTileType);
            }
            else
                CardNumList[tempTileType]++;
        }
        // Any absent type can be picked, chosen at random.
        if (haveCardType.Count > 0)
        {
            //当没有某个type的牌时选没有的type
            int randomIndex = UnityEngine.Random.Range(0, haveCardType.Count);
            setDecision.SetPlayerBlankType(my.id, haveCardType[randomIndex]);
        }
        else
        {
            TileType findType = TileType.Wan;
            int findCount = -1;
            //当3中type的牌都有选张数最少的type
            foreach (KeyValuePair<TileType, int> pair in CardNumList)
            {
                // The strict comparison keeps the first pair the loop reaches with the lowest
                // count.
                if (findCount == -1 || findCount > pair.Value)
                {
                    findType = pair.Key;
                    findCount = pair.Value;
                }
            }
            setDecision.SetPlayerBlankType(my.id, findType);
        }
    }

    public void GetPlayerChi(int tileID, IGameSetDecision setDecision)
    {
        // Chi is always declined.
        setDecision.SetPlayerChi(my.id, null, false);
    }

    public void GetPlayerDiscard(IGameSetDecision setDecision)
    {
        // A tile of the blank type in the hand is played before any scoring, taking the first one
        // in hand order.
        foreach (int ID in my.tilesHand)
        {
            if (TileTool.GetTileType(ID) == my.blankTileType)
            {
                setDecision.SetPlayerDiscard(my.id, ID);
                return;
            }
        }

        BaseAI();

        int outTile = -1;
        //调试时用于弃牌
        outTile = desk.cheat.GetAIDiscard(my.tilesHand.ToArray());
        if(outTile<0)
            outTile = GetOutCard();
        setDecision.SetPlayerDiscard(my.id, outTile);
    }

    public void GetPlayerHu(int tileID, IGameSetDecision setDecision)
    {        
        setDecision.SetPlayerHu(my.id, desk.cheat.GetAIHu(tileID));
    }
    public void GetPlayerHu(IGameSetDecision setDecision)
    {
        setDecision.SetPlayerHu(my.id, desk.cheat.GetAIHu());
    }

    [System.Obsolete("弃用")]
    public void GetPlayerMingGang(int tileID, IGameSetDecision setDecision)
    {

    }

    [System.Obsolete("弃用")]
    public void GetPlayerAnGang(IGameSetDecision setDecision, List<int[]> gangTiles)
    {
        // The first gang option is always taken, as a concealed gang.
        setDecision.SetPlayerGang(my.id, gangTiles[0], true);
    }

    public void GetPlayerPeng(int tileID, IGameSetDecision setDecision)
    {
        List<int> tempHuList = XueLiuRule.Instance().GetHuList(my.tilesHand.ToArray());
        // If the hand can already win with some tile, peng is declined so the hand stays
        // unchanged.
        if (tempHuList.Count != 0)
        {
            setDecision.SetPlayerPeng(my.id, false);
        }
        else
            setDecision.SetPlayerPeng(my.id, desk.cheat.GetAIPeng(tileID));

    }

    public void GetPlayerGang(List<int[]> gangTiles, IGameSetDecision setDecision)
    {
        // Only the first gang option is offered, and the cheat hook decides whether to take it,
        // based on that option's first tile ID.
        setDecision.SetPlayerGang(my.id, gangTiles[0], desk.cheat.GetAIGang(gangTiles[0][0]));
    }

    public void GetPlayerChooseTiles(ISetPlayerChooseTiles setPlayerChooseTiles)
    {
        setPlayerChooseTiles.SetPlayerChooseTiles(my.id, XueLiuRule.Instance().GetChooseTilesRecommend(my));
    }

    public void Init()
    {
        
    }
}

/// <summary>
/// Holds one hand tile for scoring, with its type and num split out from the ID.
/// </summary>
public class CardInf
{
    public int ID;
    public bool is_lock;
    /// <summary>
    /// 0 until scored. Then 1 or 3 for a pair, 2 or 13 for a lone card, and 4 to 12 from levelList
    /// for a partial sequence.
    /// </summary>
    public int outLv;
    public int num;
    public TileType type;
    public CardInf(int ID)
    {
        this.ID = ID;
        type = TileTool.GetTileType(ID);
        num = TileTool.GetTileNumber(ID);
        is_lock = false;
        outLv = 0;
    }
}
