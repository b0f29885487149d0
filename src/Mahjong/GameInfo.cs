/*
 * Holds the state of one mahjong game: a fixed array of seat records, the tile wall with a draw
 * cursor, discard and win lists, the action history, and a bet level that picks stakes from
 * GameDefine. The constructor creates the seats, with seat 0 driven by LocalPlayerDecision.main
 * and the others by AIPlayer, picks a random dealer and builds the cheat object that later
 * supplies the wall. NewRound must run before GetNextTile or RemainTileCount, because it is what
 * allocates tileWallArray and resets tileIndex. It also resets every PlayerInfo and gives the AI
 * seats fresh points and distinct icons, while seat 0's points stay mirrored to GameSave.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameInfo
{
    /// <summary>
    /// Stays -1 until the constructor picks a random seat.
    /// </summary>
    private int eastPlayer = -1;
    public List<int> tilesDiscard = new List<int>();
    public List<int> tilesWin = new List<int>();
    /// <summary>
    /// 玩家信息
    /// </summary>
    public PlayerInfo[] playerInfos;

    //游戏模式
    GameModel gameModel;
    public GameModel GameModel { get { return gameModel; } }

    public ITileRuleLogic rule;

    public ITilesPower winType;

    //牌墙数组
    public int[] tileWallArray;
    /// <summary>
    /// Index of the next tile to draw. Every tile before it has already been handed out.
    /// </summary>
    public int tileIndex;

    //定缺玩家
    private int mDeclarerPlayerID;
    /// <summary>
    /// Starts at the dealer seat, is advanced cyclically by ChangeDeclarerPlayer, and is passed to
    /// the cheat object when each wall is built.
    /// </summary>
    public int DeclarerPlayerID { get { return mDeclarerPlayerID; } }
    
    //庄位玩家
    public int EastPlayer { get { return eastPlayer; } }

    /// <summary>
    /// Levels 0, 1 and 2 select the low, mid and high GameDefine constants in Bet, RoomLimit_Low
    /// and RoomLimit_Max. Any other value falls through to 500. The default of 1 is overwritten by
    /// the constructor.
    /// </summary>
    int betLevel = 1;

    public int Bet
    {
        get
        {
            int bet = 0;
            switch (betLevel)
            {
                case 0:
                    // The two Change3 models read their own SanZhang bet constants at each level.
                    if (GameModel == GameModel.XueLiuChange3 || GameModel == GameModel.XueZhanChange3)
                        bet = GameDefine.LowSanZhang;
                    else
                        bet = GameDefine.LowNormal;
                    break;
                case 1:
                    if (GameModel == GameModel.XueLiuChange3 || GameModel == GameModel.XueZhanChange3)
                        bet = GameDefine.MidSanZhang;
                    else
                        bet = GameDefine.MidNormal;
                    break;
                case 2:
                    if (GameModel == GameModel.XueLiuChange3 || GameModel == GameModel.XueZhanChange3)
                        bet = GameDefine.HghSanZhang;
                    else
                        bet = GameDefine.HghNormal;
                    break;
                default:
                    bet = 500;
                    break;
            }
            return bet;
        }
    }



    public int RoomLimit_Low { get { 
            int min = 0; 
            switch(betLevel)
            {
                case 0: min = GameDefine.LowMin; break;
                case 1:  min = GameDefine.MidMin; break;
                case 2: min = GameDefine.HghMin; break;
                default: min = 500; break;
            }
            return min;
        } }

    public int RoomLimit_Max
    {
        get
        {
            int max = 0;
            switch (betLevel)
            {
                case 0:max = GameDefine.LowMax;break; 
                case 1: max = GameDefine.MidMax; break;
                // The top level has no upper room limit, so NewRound's cap there comes only from
                // winPoint + Bet * 12.
                case 2:max = int.MaxValue; break;
                default: max = 500; break;
            }
            return max;
        }
    }
    public int BetLevel { get { return betLevel; } }

    //action
    public List<IPlayerGameAction> Action = new List<IPlayerGameAction>();

    internal AMaJiangCheat cheat;
    public GameInfo(GameModel gameModel,int gameBetLevel)
    {
        this.gameModel = gameModel;
        rule = XueLiuRule.Instance();
        winType = DoubleTypeTool.GetDoubleType();
        //玩家数据
        eastPlayer = UnityEngine.Random.Range(0, GameDefine.MAX_PLAYER);//初始庄家位置随机
        mDeclarerPlayerID = eastPlayer;//定缺起始位置为庄家
        playerInfos = new PlayerInfo[GameDefine.MAX_PLAYER];
        betLevel = gameBetLevel;
        // Bet is read here only after both gameModel and betLevel have been assigned.
        Debug.Log("保存我的游戏低分++++++++++" + Bet);
        for (int i = 0; i < playerInfos.Length; i++)
        {
            playerInfos[i] = new PlayerInfo();
            playerInfos[i].id = i;
            if (i > 0)
            {
                playerInfos[i].playerDecision = new AIPlayer();
            }
            else
            {
                playerInfos[i].playerDecision = LocalPlayerDecision.main;//玩家本人
                playerInfos[i].WinPoint = GameSave.WinPoint;
                playerInfos[i].IconID = GameSave.IconID;
            }
            // Init runs after id is set and, for seat 0, after the saved points and icon are
            // loaded.
            playerInfos[i].playerDecision.Init(playerInfos[i],this);
        }
      
        cheat = new MaJiangCheat_SiChan(this);
    }



    internal int RemainTileCount()
    {
        // A wall of 108 with tileIndex 53 leaves 55 tiles.
        return tileWallArray.Length - tileIndex;
    }

    /// <summary>
    /// 获取玩家明杠
    /// </summary>
    public List<PlayerGameAction_Gang> GetMingGang(int playerID)
    {
        List<PlayerGameAction_Gang> gList = new List<PlayerGameAction_Gang>();
        // A gang counts for a player only if its point-change map gives that player a positive
        // amount. With the map {1:+2, 2:-2}, it is listed for player 1 but not for player 2.
        foreach (IPlayerGameAction iAction in Action)
        {
            if (iAction is PlayerGameAction_Gang)
            {
                PlayerGameAction_Gang gAction = (PlayerGameAction_Gang)iAction;
                Dictionary<int, long> point = gAction.GetPointChange();
                if (gAction.Type == PlayerGameAction_Gang.GangType.MingGang && point.ContainsKey(playerID) && point[playerID] > 0)
                {
                    gList.Add(gAction);
                }
            }
        }
        return gList;
    }
    /// <summary>
    /// 获取玩家暗杠
    /// </summary>
    public List<PlayerGameAction_Gang> GetAnGang(int playerID)
    {
        List<PlayerGameAction_Gang> gList = new List<PlayerGameAction_Gang>();
        // Same scan as GetMingGang, filtered to AnGang.
        foreach (IPlayerGameAction iAction in Action)
        {
            if (iAction is PlayerGameAction_Gang)
            {
                PlayerGameAction_Gang gAction = (PlayerGameAction_Gang)iAction;
                Dictionary<int, long> point = gAction.GetPointChange();
                if (gAction.Type == PlayerGameAction_Gang.GangType.AnGang && point.ContainsKey(playerID) && point[playerID] > 0)
                {
                    gList.Add(gAction);
                }
            }
        }
        return gList;
    }
    /// <summary>
    /// 获取玩家补杠
    /// </summary>
    public List<PlayerGameAction_Gang> GetBuGang(int playerID)
    {
        List<PlayerGameAction_Gang> gList = new List<PlayerGameAction_Gang>();
        // Same scan as GetMingGang, filtered to BuGang.
        foreach (IPlayerGameAction iAction in Action)
        {
            if (iAction is PlayerGameAction_Gang)
            {
                PlayerGameAction_Gang gAction = (PlayerGameAction_Gang)iAction;
                Dictionary<int, long> point = gAction.GetPointChange();
                if (gAction.Type == PlayerGameAction_Gang.GangType.BuGang && point.ContainsKey(playerID) && point[playerID] > 0)
                {
                    gList.Add(gAction);
                }
            }
        }
        return gList;
    }
    /// <summary>
    /// 整牌新一局
    /// </summary>
    public void NewRound()
    {
        tileWallArray = new int[TilesAssetManager.AllCount];
        tileIndex = 0;
        tilesDiscard.Clear();//玩家弃牌
        tilesWin.Clear();//玩家胡牌

        //洗牌
        tileWallArray = Random();
        Action.Clear();
        // The local player's icon is excluded, and each pick is removed from the list, so AI icons
        // never repeat. This needs at least MAX_PLAYER - 1 other icons.
        List<int> icons = new List<int>();
        string[] iconAll = GameDefine.PlAYER_ICON;
        for (int i = 0; i < iconAll.Length; i++)
        {
            if (i != GameSave.IconID)
            {
                icons.Add(i);
            }
        }
        // AI points are based on 80% of the local player's points. Values above int.MaxValue are
        // clamped to 100000000 before the cast.
        long pos = (long)(playerInfos[0].WinPoint * 0.8f);
        //exception avoid
        int avoid = 99999999;
        if (pos > int.MaxValue)
        {
            avoid = 100000000;
        }
        else
        {
            avoid = (int)pos;
        }
        int winPoint = Mathf.Max(RoomLimit_Low, avoid);

        // Example: with winPoint 40000, Bet 100 and a room max of 1000000, maxPoint is 41200. AI
        // points are then drawn from [40000, 40600), because the int overload excludes its upper
        // bound.
        int maxPoint = Mathf.Min(RoomLimit_Max, winPoint + Bet * 12);
        for (int i = 0; i < playerInfos.Length; i++)
        {
            // Seats are reset before their new points and icons are assigned.
            playerInfos[i].NewRound();
            if (i > 0)
            {
                // This logs a separate random draw, not the value assigned on the next line.
                Debug.Log("winponit++++++++++" + UnityEngine.Random.Range(winPoint, maxPoint - Bet * 6));
                playerInfos[i].WinPoint = UnityEngine.Random.Range(winPoint, maxPoint - Bet * 6);
                int rd = UnityEngine.Random.Range(0, icons.Count);
                playerInfos[i].IconID = icons[rd];
                icons.RemoveAt(rd);
            }
        }
    }

    /// <summary>
    /// 牌从小到大;
    /// </summary>
    int[] SiXi()
    {
        // Returns the identity order 0 .. AllCount-1.
        int[] res = new int[TilesAssetManager.AllCount];
        for (int i = 0; i < res.Length; i++)
        {
            res[i] = i;
        }
        return res;
    }
    /// <summary>
    /// Interleaves values in strides of four. With AllCount 8, the result is 0,4,1,5,2,6,3,7.
    /// </summary>
    int[] ShunZi()
    {
        int[] res = new int[TilesAssetManager.AllCount];
        int te1 = 0;
        int te2 = 0;
        for (int i = 0; i < res.Length; i++)
        {
            res[i] = te1 + te2;
            te1 += 4;
            if (te1 >= TilesAssetManager.AllCount)
            {
                te1 = 0;
                te2++;
            }
        }

        return res;
    }
    /// <summary>
    /// 三张 可产生最多3张牌 的牌墙序列;
    /// </summary>
    int[] SanZhang()
    {
        // Values equal their indices here. Each value at a multiple of four is moved to the end,
        // so with AllCount 8 the result is 1,2,3,5,6,7,0,4.
        List<int> tmpAll = new List<int>(SiXi());
        //分成两部分
        List<int> tmp0 = new List<int>();
        List<int> tmp1 = new List<int>();
        for (int i = 0; i < tmpAll.Count; i++)
        {
            if (i % 4 == 0)
                tmp0.Add(tmpAll[i]);
            else
                tmp1.Add(tmpAll[i]);
        }

        tmp1.AddRange(tmp0);
        return tmp1.ToArray();
    }
    int[] Random()
    {
        // The cheat object gets the declarer, the sorted wall and 10 for the Change3 models, or 13
        // otherwise.
        if (GameModel == GameModel.XueLiuChange3 || GameModel == GameModel.XueZhanChange3)
            return this.cheat.GetGameStartTilesWall(DeclarerPlayerID, SiXi(), 10);
        else
            return this.cheat.GetGameStartTilesWall(DeclarerPlayerID, SiXi(), 13);
    }

    int[] TestUse()
    {
        int[][] infos = new int[][]{
            new int[]{
        4,5,8,9,12,16,20,24,
        25,26,28,29,30
},
new int[]{
        40,41,44,45,48,52,
        56,60,61,62,64,65,
        66
},
new int[]{
        76,77,80,81,84,88,
        92,96,97,98,100,101,102
}, new int[]{
        0,1,2,6,7,10,11,14,18,22,
        36,37,38
}
        };
        List<int> tmpAll = new List<int>(SiXi());
        List<int> tile = new List<int>();
        // The first 48 picks take four consecutive entries from rows 0 to 3 in turn. Picks 48 to
        // 51 take entry 12 of each row. Example: i=20 gives liang0 0, xiang0 1, xia0 1, so the
        // pick is infos[1][4] = 48.
        for (int i = 0; i < 52; i++)
        {
            int liang0 = i % 4;
            int shou0 = i % 16;
            int xiang0 = (i - shou0) / 16;
            int xia0 = 0;
            int id0 = 0;
            if (xiang0 < 3)
            {
                xia0 = (shou0 - liang0) / 4;
                id0 = infos[xia0][xiang0*4+liang0];
            }
            else
            {
                xia0 = liang0;
                id0 = infos[xia0][xiang0 * 4 ];
            }
            Debug.Log(liang0 + "," + shou0 + "," + xiang0 + "," + xia0);
            tile.Add(id0);
            // Removing each pick lets the rest of the wall follow without duplicates.
            tmpAll.Remove(id0);
        }

        tile.AddRange(tmpAll);
        return tile.ToArray();
    }

    /// <summary>
    /// 摸牌
    /// </summary>
    public int GetNextTile()
    {
        int res = -1;
        // Returns -1 on an empty wall, and tileIndex does not advance in that case.
        if (tileWallArray.Length > tileIndex)
        {
            res = tileWallArray[tileIndex++];
        }
        return res;
    }

    public void ChangeDeclarerPlayer()
    {
        mDeclarerPlayerID++;
        // The last seat wraps back to 0.
        if (mDeclarerPlayerID >= GameDefine.MAX_PLAYER)
            mDeclarerPlayerID = 0;
    }
}
/// <summary>
/// Per-seat record of hand, shown tiles, points, icon and decision maker.
/// </summary>
public class PlayerInfo
{
    public int id;
    public List<int> tilesHand = new List<int>();//牌数组
    public List<int[]> tilesShow = new List<int[]>();
    public TileType blankTileType;//没有的数组类型
    public PlayerGender playerGender;

    public IGamePlayerDecision playerDecision;

    public bool win;//是否胡牌
    long winPoint = 10000;
    /// <summary>
    /// Seat 0 reloads from GameSave on each read, so outside changes to the save show up. Other
    /// seats start at 10000.
    /// </summary>
    public long WinPoint { get { 
            if (id == 0)
            {
                winPoint = GameSave.WinPoint;
            }
            return winPoint;
        } 
        set
        {
            winPoint = value;
            // Only seat 0 writes through to GameSave.
            if (id == 0)
            {
                //保存自己的总积分;
                GameSave.WinPoint = value;
            }
        }

    }

    private int iconID;
    public int IconID { get { return iconID; } 
        set {
            // Setting the icon also resets the gender from GameDefine's icon table.
            playerGender = GameDefine.GetIconGender(value);
            iconID = value;
        } }

    internal int DualCount = 0;//每局开始时赋值

    public PlayerInfo()
    {
        
    }
  

    /// <summary>
    /// Needs playerDecision to be assigned, which the GameInfo constructor does before any round
    /// starts.
    /// </summary>
    public void NewRound()
    {
        blankTileType = TileType.None;
        tilesHand.Clear();
        tilesShow.Clear();
        this.win = false;
        DualCount = 0;
        playerDecision.Init();
    }
}
