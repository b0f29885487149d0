/*
 * Tests the winning-hand and meld rules of XueLiuRule, DoubleTypeTool's fan counting, the walls
 * the cheat deals and a computer player's blank-suit and discard choices. Hands turns written
 * hands into ids from the table's tile set. Most tests therefore boot and reach a table first,
 * where TilesAssetManager.Instance holds the 108 tiles. When a test needs a copy the hand does not
 * hold, such as a discard, it picks it by index from Faces. RoundRuleTests uses the same helpers.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// Hands written as digits followed by their suit (m = Wan, p = Tong, s = Tiao: "123m55p"), turned into ids of the
// 108-tile set the table builds (TilesAssetManager.Instance.AllTiles); a face written again takes its next copy.
static class Hands
{
    // Starts the game, picks the first room and waits at the table, where the tile set is built.
    public static void AtTable()
    {
        Play.Boot();
        ToTable();
    }

    // From the lobby, picks the first room and waits at the table.
    public static void ToTable()
    {
        Play.Do("click UIMgr/UILobby/Start/Btn_xuezhan", "wait 1", "click UIMgr/UI_Room/Right/RoomRoot/Initial1", "wait 1");
    }

    public static int[] Ids(string hand)
    {
        // Boots to a table only when no tile set exists yet; otherwise ids come from the set
        // already built.
        if (TilesAssetManager.Instance == null)
        {
            AtTable();
        }
        // Copies are counted per face across the whole string, so "5p5p5p" takes the first three
        // copies of 5p, just as "555p" does.
        Dictionary<string, int> used = new Dictionary<string, int>();
        List<int> ids = new List<int>();
        List<char> digits = new List<char>();
        foreach (char c in hand)
        {
            if (char.IsDigit(c))
            {
                digits.Add(c);
                continue;
            }
            // Any letter other than m or p is read as Tiao.
            TileType type = c == 'm' ? TileType.Wan : c == 'p' ? TileType.Tong : TileType.Tiao;
            foreach (char d in digits)
            {
                string face = d.ToString() + c;
                // The nth use of a face takes copy n-1; a fifth use indexes past the four copies
                // and throws.
                used[face] = used.TryGetValue(face, out int n) ? n + 1 : 1;
                ids.Add(Faces(type, d - '0')[used[face] - 1]);
            }
            // Digits are only turned into ids at a suit letter, so digits after the last letter
            // are dropped.
            digits.Clear();
        }
        return ids.ToArray();
    }

    // The ids of every copy of a face.
    public static int[] Faces(TileType type, int number)
    {
        // The order follows AllTiles, so indexes 0 to 3 always pick the same copy; Ids and the
        // tests that take [3] rely on this.
        return TilesAssetManager.Instance.AllTiles.Where(t => t.Type == type && t.TypeID == number).Select(t => t.ID).ToArray();
    }
}

public class RuleTests
{
    static XueLiuRule Rule { get { return XueLiuRule.Instance(); } }

    // The winning-hand rule on hands taken from the tile set the table builds.
    [Fact]
    public void WinningHandsOnTheTableTileSet()
    {
        Hands.AtTable();
        List<Tile> all = TilesAssetManager.Instance.AllTiles;
        // Ids and Faces both rely on this: 108 tiles, four copies of each face.
        Assert.Equal(108, all.Count);
        Assert.All(all, t => Assert.Equal(4, Hands.Faces(t.Type, t.TypeID).Length));

        int[] plain = Hands.Ids("123m456m789m111p55p");
        Assert.True(Rule.HuZiMo(plain));
        // The same tiles win as a self-draw of 14, or as 13 held with the 14th taken as a discard.
        Assert.True(Rule.HuDianPao(plain.Take(13).ToArray(), plain[13]));

        Assert.True(Rule.HuZiMo(Hands.Ids("11m33m55m77p99p22s44s")));
        // 111m 234m 345m 345m: neither all sequences first nor all triplets first takes it apart
        Assert.True(Rule.HuZiMo(Hands.Ids("111m234m345m345m99p")));

        // Both pairs wait to become a triplet, so the answer is every copy of 5p and 3s not in the
        // hand: 2 + 2 = 4 ids.
        int[] waiting = Hands.Ids("123m456m789m55p33s");
        int[] expected = Hands.Faces(TileType.Tong, 5).Concat(Hands.Faces(TileType.Tiao, 3)).Except(waiting).OrderBy(id => id).ToArray();
        Assert.Equal(4, expected.Length);
        Assert.Equal(expected, Rule.GetHuList(waiting).OrderBy(id => id).ToArray());

        // Fourteen tiles with no pair and no two tiles next to each other in a suit: no win either
        // way, and no tile completes the first 13.
        int[] loose = Hands.Ids("13579m13579p2468s");
        Assert.False(Rule.HuZiMo(loose));
        Assert.False(Rule.HuDianPao(loose.Take(13).ToArray(), loose[13]));
        Assert.Empty(Rule.GetHuList(loose.Take(13).ToArray()));
    }

    [Fact]
    public void PongAndKongAreFoundOnlyForTheSameFace()
    {
        // Thirteen tiles: three 5p, two 7m, 1s to 5s and three 9s. lastFive and lastSeven are
        // copies the hand does not hold.
        int[] hand = Hands.Ids("5p5p5p7m7m1s2s3s4s5s9s9s9s");
        int[] fives = hand.Take(3).ToArray();
        int lastFive = Hands.Faces(TileType.Tong, 5)[3];
        int lastSeven = Hands.Faces(TileType.Wan, 7)[2];

        // Peng returns the two held tiles that match the discard, and null when only one is held,
        // as with 1s.
        Assert.Equal(hand.Skip(3).Take(2).ToArray(), Rule.Peng(hand, lastSeven));
        Assert.Null(Rule.Peng(hand, Hands.Faces(TileType.Tiao, 1)[1]));
        // MingGang returns the three held tiles plus the discard; two held 7m are not enough.
        Assert.Equal(fives.Append(lastFive).ToArray(), Rule.MingGang(hand, lastFive));
        Assert.Null(Rule.MingGang(hand, lastSeven));

        // AnGang needs four of a face in hand: the 13 hold none, and there is one set once the
        // fourth 9s is drawn.
        Assert.Null(Rule.AnGang(hand));
        int[] drawn = hand.Append(Hands.Faces(TileType.Tiao, 9)[3]).ToArray();
        List<int[]> concealed = Rule.AnGang(drawn);
        Assert.Single(concealed);
        Assert.Equal(Hands.Faces(TileType.Tiao, 9), concealed[0].OrderBy(id => id).ToArray());

        // Each Ids call counts copies afresh, so both pongs take copies 0 to 2, and held[0] is the
        // fourth 7m. BuGang returns it only against a pong of the same face, finds it among
        // several melds, and refuses a meld that already has four.
        int[] pongSevens = Hands.Ids("777m");
        int[] pongSevenTong = Hands.Ids("777p");
        int[] held = { Hands.Faces(TileType.Wan, 7)[3], Hands.Faces(TileType.Tong, 1)[0] };
        Assert.Equal(new[] { held[0] }, Rule.BuGang(held, new List<int[]> { pongSevenTong, pongSevens }));
        Assert.Null(Rule.BuGang(held, new List<int[]> { pongSevenTong }));
        Assert.Null(Rule.BuGang(held, new List<int[]> { Hands.Ids("7777m") }));
    }

    [Fact]
    public void FanAndHandTypeOfTheMainPatterns()
    {
        List<PlayTile_Player_behavior> none = new List<PlayTile_Player_behavior>();
        List<int[]> noMelds = new List<int[]>();
        DoubleTypeTool fan = DoubleTypeTool.GetDoubleType();

        // No melds, no behaviours and no special timing: a plain hand scores 0 fan, the base the
        // later cases add to.
        TilesPowerCalculation plain = fan.GetPower_All(Hands.Ids("123m456m789m111p55p").ToList(), noMelds, none, PlayTile_Special_Timing.None, 0, 0);
        Assert.Equal(PlayTile_Win_type.PingHu, plain.Win_Type);
        Assert.Equal(0, plain.Power);

        // Four triplets score 1 fan whether one of them is shown as a meld or all are held.
        TilesPowerCalculation pongs = fan.GetPower_All(Hands.Ids("111m222p777s33s").ToList(), new List<int[]> { Hands.Ids("999p") }, none, PlayTile_Special_Timing.None, 0, 0);
        Assert.Equal(PlayTile_Win_type.DuiDuiHu, pongs.Win_Type);
        Assert.Equal(1, pongs.Power);
        TilesPowerCalculation concealedPongs = fan.GetPower_All(Hands.Ids("111m222p777s999p33s").ToList(), noMelds, none, PlayTile_Special_Timing.None, 0, 0);
        Assert.Equal(PlayTile_Win_type.DuiDuiHu, concealedPongs.Win_Type);
        Assert.Equal(1, concealedPongs.Power);

        TilesPowerCalculation pairs = fan.GetPower_All(Hands.Ids("11m33m55m77p99p22s44s").ToList(), noMelds, none, PlayTile_Special_Timing.None, 0, 0);
        Assert.Equal(PlayTile_Win_type.QiDui, pairs.Win_Type);
        Assert.Equal(2, pairs.Power);

        TilesPowerCalculation oneSuit = fan.GetPower_All(Hands.Ids("123m345m567m789m99m").ToList(), noMelds, none, PlayTile_Special_Timing.None, 0, 0);
        Assert.Equal(PlayTile_Win_type.QingYiSe, oneSuit.Win_Type);
        Assert.Equal(2, oneSuit.Power);

        // ZiMoGangKai with ZiMo makes a win on a kong's replacement tile, and HaiDiLao timing
        // makes a win on the last tile; each adds 1 fan to the plain 0.
        List<PlayTile_Player_behavior> afterKong = new List<PlayTile_Player_behavior> { PlayTile_Player_behavior.ZiMo, PlayTile_Player_behavior.ZiMoGangKai };
        TilesPowerCalculation flower = fan.GetPower_All(Hands.Ids("123m456m789m111p55p").ToList(), noMelds, afterKong, PlayTile_Special_Timing.None, 0, 0);
        Assert.True(flower.ZiMo);
        Assert.Equal(PlayTile_Special_Title.GangShangKaiHua, flower.Special_Title);
        Assert.Equal(plain.Power + 1, flower.Power);

        List<PlayTile_Player_behavior> ziMo = new List<PlayTile_Player_behavior> { PlayTile_Player_behavior.ZiMo };
        TilesPowerCalculation lastTile = fan.GetPower_All(Hands.Ids("123m456m789m111p55p").ToList(), noMelds, ziMo, PlayTile_Special_Timing.HaiDiLao, 0, 0);
        Assert.Equal(PlayTile_Special_Title.HaiDiLaoYue, lastTile.Special_Title);
        Assert.Equal(plain.Power + 1, lastTile.Power);
    }

    // The wall GameInfo.NewRound deals through the cheat (MaJiangCheat_SiChan), for a new player (whose hand the
    // cheat improves) and for a player with a long winning record (the computer players' hands are improved).
    [Fact]
    public void CheatDealsEveryTileOnce()
    {
        Hands.AtTable();
        int[] all = Enumerable.Range(0, 108).ToArray();
        foreach (bool winner in new[] { false, true })
        {
            if (winner)
            {
                // Fifteen wins are recorded before the second pass, so the player has a long
                // winning record.
                for (int i = 0; i < 15; i++)
                {
                    GameWinRateRecord.Instance.RecordWinRate(1000000);
                }
            }
            foreach (GameModel model in new[] { GameModel.XueZhan, GameModel.XueZhanChange3 })
            {
                GameInfo info = new GameInfo(model, 0);
                // Sixty rounds per mode; each sorted wall must equal 0 to 107, so no tile is lost
                // or dealt twice.
                for (int round = 0; round < 60; round++)
                {
                    info.NewRound();
                    Assert.Equal(all, info.tileWallArray.OrderBy(id => id).ToArray());
                }
            }
        }
        // Every seat favoured, each keeping to the suit it holds most of: a suit runs out.
        EverySeatFavoured cheat = new EverySeatFavoured(new GameInfo(GameModel.XueZhanChange3, 0));
        for (int round = 0; round < 30; round++)
        {
            Assert.Equal(all, cheat.Wall().OrderBy(id => id).ToArray());
        }
    }

    /// <summary>
    /// The subclass lets the test call CreatGameStartTilesWall with a seat map of its own.
    /// </summary>
    class EverySeatFavoured : MaJiangCheat_SiChan
    {
        public EverySeatFavoured(GameInfo info) : base(info) { }

        public int[] Wall()
        {
            // All four seats get the same condition, so every seat is favoured.
            Dictionary<int, GameEvent<float, bool>> seats = Enumerable.Range(0, 4).ToDictionary(i => i, i => new GameEvent<float, bool>(change => change < 1));
            return CreatGameStartTilesWall(0, seats, Enumerable.Range(0, 108).ToArray(), 13);
        }
    }

    // Takes what a computer player answers.
    class Answer : IGameSetDecision, IGameSetDecisionBlankType
    {
        public int player = -1;
        public int discard = -1;
        public TileType blank;

        public void SetPlayerDiscard(int playerID, int tileID) { player = playerID; discard = tileID; }
        public void SetPlayerBlankType(int playerID, TileType type) { player = playerID; blank = type; }
        public void SetPlayerHu(int player, bool decision) { }
        public void SetPlayerPeng(int player, bool decision) { }
        public void SetPlayerGang(int player, int[] tiles, bool decision) { }
        public void SetPlayerAnGang(int playerID, int[] tiles, bool decision) { }
        public void SetPlayerMingGang(int player, int[] tiles, bool decision) { }
        public void SetPlayerChi(int player, int[] tilesChi, bool decision) { }
    }

    [Fact]
    public void ComputerPlayerChoosesAndDiscardsItsBlankSuitFirst()
    {
        Hands.AtTable();
        GameInfo desk = new GameInfo(GameModel.XueZhan, 0);
        PlayerInfo me = desk.playerInfos[2];
        AIPlayer ai = new AIPlayer();
        ai.Init(me, desk);
        Answer answer = new Answer();

        // Nine Wan, three Tong and no Tiao: the suit that is absent is chosen.
        me.tilesHand.AddRange(Hands.Ids("123m456m789m55p1p"));
        ai.GetPlayerBlankType(answer);
        Assert.Equal(TileType.Tiao, answer.blank);

        me.tilesHand.Clear();
        // Five Wan, two Tong and seven Tiao: Tong, the suit with fewest tiles here, is chosen.
        me.tilesHand.AddRange(Hands.Ids("12345m66p1234567s"));
        ai.GetPlayerBlankType(answer);
        Assert.Equal(2, answer.player);
        Assert.Equal(TileType.Tong, answer.blank);

        // With Tong set blank, the discard must be a Tong tile still in the hand, which here means
        // one of the two 6p.
        me.blankTileType = TileType.Tong;
        ai.GetPlayerDiscard(answer);
        Assert.Equal(TileType.Tong, TileTool.GetTileType(answer.discard));
        Assert.Contains(answer.discard, me.tilesHand);
    }
}
