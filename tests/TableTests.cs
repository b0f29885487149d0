using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The table's jobs (10-17), played as a player does: the room, the start button, taps on the hand's tiles, the
// pong/kong/win buttons, waits for the computer players, and what the screens and the saves then show.
public class TableTests
{
    const string Room = "UI_Room/Right/RoomRoot/";
    const string Lines = "UI_GameResult/Info/Scroll View/Container";

    // Starts on a new save folder (holding `gold`, when given) and opens the room of the mode.
    static void Enter(string mode, string room, int seed = 1, long gold = 0)
    {
        string data = Directory.CreateTempSubdirectory("mahjong").FullName;
        if (gold > 0)
        {
            // The path is set before the gold, so the gold goes into the new folder that Play.Boot
            // then opens. With gold 0 the save keeps its own start, which the other tests take as
            // 30000.
            EngineHost.PersistentDataPath = data;
            GameSave.WinPoint = gold;
        }
        Play.Boot(data, seed);
        Play.Do("click UILobby/Start/Btn_" + mode, "wait 1", "click " + Room + room, "wait 2");
    }

    // Presses start and waits for the deal.
    internal static void Deal()
    {
        Play.Do("click UIGame/Btn_StartGame", "wait 8");
    }

    static List<Tile> Hand(int seat = 0)
    {
        return GameObject.Find("Game/Tiles/Player" + seat + "/TileRootHold").GetComponentsInChildren<Tile>().ToList();
    }

    static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    // The labels of every object named `name` shown under `path`.
    static List<string> Labels(string path, string name)
    {
        return GameObject.Find(path).GetComponentsInChildren<UILabel>().Where(l => l.name == name).Select(l => l.text).ToList();
    }

    static string Button(TileType suit)
    {
        return "UIGame/ChooseBlank/Btn_" + (suit == TileType.Wan ? "wan" : suit == TileType.Tong ? "tong" : "tiao");
    }

    // One move of the player, or a short wait. A fair player gives up the suit it holds fewest of, takes the first of
    // several kongs, presses win, kong or pong when offered, and discards (a tile tapped twice) the given-up suit
    // first, else the tile with the fewest neighbours of its suit. A weak one gives up the suit it holds most of,
    // declines every offer and discards the last tile of the other suits, so it ends holding the suit it gave up.
    // Returns what it pressed or saw: a button, or a drawn-game mark ("uIHuaZhu 0").
    static List<string> Move(bool weak)
    {
        List<string> seen = new List<string>();
        for (int seat = 0; seat < 4; seat++)
        {
            seen.AddRange(new[] { "uIDaJiao", "uITuiShui", "uIHuaZhu" }.Where(m => Shown("UIGame/Player/Player" + seat + "/" + m)).Select(m => m + " " + seat));
        }
        List<Tile> hand = Hand();
        string offer = new[] { "Btn_hu", "Btn_gang", "Btn_peng" }.FirstOrDefault(b => Shown("UIGame/PlayTile/" + b));
        if (Shown("UIGame/ChooseBlank"))
        {
            IEnumerable<TileType> suits = new[] { TileType.Wan, TileType.Tong, TileType.Tiao }.OrderBy(t => hand.Count(h => h.Type == t));
            // OrderBy is stable, so ties keep the order wan, tong, tiao.
            Play.Do("click " + Button(weak ? suits.Last() : suits.First()));
        }
        else if (Shown("UIGame/ShowChoose"))
        {
            Play.Do("click UIGame/ShowChoose/Item(Clone)");
        }
        else if (offer != null)
        {
            // The weak player's cancel is recorded instead of the offer, so PlayRound(true) never
            // reports an offer button.
            seen.Add(weak ? "Btn_cancl" : offer);
            Play.Do("click UIGame/PlayTile/" + seen.Last());
        }
        else if (hand.Count % 3 == 2)
        {
            TileType blank = Blank(0);
            // If every tile is of the given-up suit, the weak player falls back to the last tile.
            Tile discard = weak ? hand.LastOrDefault(t => t.Type != blank) ?? hand.Last()
                : hand.LastOrDefault(t => t.Type == blank) ?? hand.OrderBy(t => hand.Sum(o =>
                    o != t && o.Type == t.Type ? System.Math.Max(0, 3 - System.Math.Abs(o.TypeID - t.TypeID)) : 0)).First();
            // The first tap selects the tile and the second discards it.
            Play.Do("tile " + discard.ID, "tile " + discard.ID);
        }
        Play.Do("wait 0.5");
        return seen;
    }

    // Plays until the result screen opens; returns what the player pressed and saw.
    internal static List<string> PlayRound(bool weak = false)
    {
        List<string> seen = new List<string>();
        // The 400 steps of at least 0.5 s cap a round that never ends, and the assert below then
        // fails it.
        for (int step = 0; step < 400 && !Shown("UI_GameResult"); step++)
        {
            // Except keeps each button or mark once, so the list records what appeared, not how
            // many steps showed it.
            seen.AddRange(Move(weak).Except(seen));
        }
        Assert.True(Shown("UI_GameResult"));
        return seen;
    }

    // The suit a player gave up, as its panel shows it.
    static TileType Blank(int seat)
    {
        GameObject move = GameObject.Find("UIGame/Player/Player" + seat + "/Icons/Blank/Move");
        string sprite = move == null ? "" : move.GetComponent<UISprite>().spriteName;
        // With no Move object the name is empty and the suit is None.
        return sprite == "InGame_wan" ? TileType.Wan : sprite == "InGame_tong" ? TileType.Tong : sprite == "InGame_tiao" ? TileType.Tiao : TileType.None;
    }

    // The room screen's back button leads to the lobby; the rooms show their bets and gold ranges; a room the
    // gold is too little for says so, and its quick start opens the room the gold fits.
    [Fact]
    public void RoomChoiceShowsBetsAndOpensTheTableTheGoldFits()
    {
        Play.Boot();
        Play.Do("click UILobby/Start/Btn_xueliu", "wait 1", "click UI_Room/Left/Btn_Back", "wait 1");
        Assert.False(Shown("UI_Room"));
        Play.Do("click UILobby/Start/Btn_xueliu", "wait 1");
        Assert.Equal("800", Play.Label(Room + "Initial1/Lesser_value"));
        Assert.Equal("1000-10万", Play.Label(Room + "Initial1/Glod/Label"));
        Assert.Equal("500", Play.Label(Room + "InitialChangeTree4/Lesser_value"));
        Assert.Equal("5万-75万", Play.Label(Room + "Intermediate2/Glod/Label"));
        Assert.Equal("50万以上", Play.Label(Room + "SeniorChangeTree6/Glod/Label"));

        // A 换三张 room the gold is too little for, left for the shop and back: the next room chosen is a plain one.
        Play.Do("click " + Room + "IntermediateChangeTree5", "wait 1", "click UI_Warning/Root/Grid/Close", "click UIRecharge/Container/Esc");
        Play.Do("click " + Room + "Intermediate2", "wait 1");
        Assert.Equal("您当前金币不足50000,\n无法进入该房间", Play.Label("UI_Warning/Root/Label"));
        Assert.False(UIMgr.Instance().IsOpened("UIGame"));

        // Ok on the warning is the quick start. It opens the room whose 800 bet the gold fits.
        Play.Do("click UI_Warning/Root/Grid/Ok", "wait 1");
        Assert.True(UIMgr.Instance().IsOpened("UIGame"));
        Assert.False(UIMgr.Instance().IsOpened("UILobby"));
        Assert.Equal("血流麻将", Play.Label("UIGame/Common/Left/Label"));
        Assert.Equal("底分:800", Play.Label("UIGame/Common/Left/LabelBei"));
        Assert.True(Shown("UIGame/Btn_StartGame"));
    }

    // The start button plays the opening effect, then the ticket is paid and 13 tiles dealt to each seat;
    // after a round lost with the gold under 1000, the next start asks to take the relief money.
    [Fact]
    public void StartDealsThirteenTilesAndLowGoldAsksForRelief()
    {
        Enter("xuezhan", "Initial1", 1, 1000);
        // There is no wait here, so the opening effect is caught while it is open.
        Play.Do("click UIGame/Btn_StartGame");
        Assert.True(UIMgr.Instance().IsOpened("UI_Effect_kaiju"));
        Assert.False(Shown("UIGame/Btn_StartGame"));
        Play.Do("wait 8");
        Assert.All(Enumerable.Range(0, 4), seat => Assert.Equal(13, Hand(seat).Count));
        // 108 tiles less 4 × 13 dealt leaves 56.
        Assert.Equal("56", Play.Label("UIGame/Common/TileCount"));
        // 1000 less the 800 ticket leaves 200.
        Assert.Equal("200", Play.Label("UIGame/Player/Player0/Icons/Info/LabelPoint"));

        PlayRound(true);
        long gold = GameSave.WinPoint;
        // The weak player loses, and the gold cannot fall below 0.
        Assert.InRange(gold, 0, 200);
        Play.Do("wait 3", "click UI_GameResult/Grid/Buttons/ButtonReplay", "wait 1");
        Assert.Equal("您的金币不足1000!\n  是否领取救济金?", Play.Label("UI_Warning/Root/Label"));
        Play.Do("click UI_Warning/Root/Grid/Close", "wait 1");
        // Closing the warning still grants the 4000.
        Assert.Equal(gold + 4000, GameSave.WinPoint);
        Assert.Equal("4000", Play.Label("UIGongXiHuoDe/GongXi/Items/Item/Label"));
    }

    // 血战 with 换三张: three tiles of one suit chosen and swapped for three of another player's, the suit
    // given up shown on each panel, then the round played against the computer players to the result screen.
    [Fact]
    public void RoundWithTheSwapAndTheBlankSuitReachesTheResult()
    {
        Enter("xuezhan", "InitialChangeTree4");
        Deal();
        Assert.Equal("血战麻将-换三张", Play.Label("UIGame/Common/Left/Label"));
        Assert.True(Shown("UIGame/Btn_ChooseTiles"));
        List<int> before = Hand().Select(t => t.ID).ToList();
        // Of 13 tiles the largest suit holds at least 5, so three can always be taken.
        List<int> three = Hand().GroupBy(t => t.Type).OrderBy(g => g.Count()).Last().Take(3).Select(t => t.ID).ToList();
        foreach (int id in three)
        {
            Play.Do("tile " + id);
        }
        Play.Do("click UIGame/Btn_ChooseTiles", "wait 4");
        List<Tile> after = Hand();
        Assert.Equal(13, after.Count);
        Assert.Empty(after.Select(t => t.ID).Intersect(three));
        // The tiles come back as three of one suit, so exactly one group of three is new.
        Assert.Single(after.Where(t => !before.Contains(t.ID)).GroupBy(t => t.Type).Where(g => g.Count() == 3));

        Assert.True(Shown("UIGame/ChooseBlank"));
        Play.Do("click UIGame/ChooseBlank/Btn_tiao", "wait 2");
        Assert.False(Shown("UIGame/ChooseBlank"));
        Assert.Equal(TileType.Tiao, Blank(0));
        Assert.All(Enumerable.Range(1, 3), seat => Assert.NotEqual(TileType.None, Blank(seat)));
        PlayRound();
    }

    // A drawn game: the player who kept the suit it gave up is marked and pays every other waiting player
    // (查花猪), a player not waiting is marked too (查大叫); the result screen says so.
    [Fact]
    public void DrawnGameShowsItsMarksAndLines()
    {
        Enter("xueliu", "Initial1", 10);
        Deal();
        List<string> seen = PlayRound(true);
        Assert.Contains("uIHuaZhu 0", seen);
        Assert.Contains("uIDaJiao 1", seen);
        Assert.Equal("流局", Play.Label("UI_GameResult/Info/TitleSmall/FanXing"));
        Assert.False(Shown("UI_GameResult/TitleBig"));
        Assert.Equal(new[] { "被查花猪" }, Labels(Lines, "LabelAction"));
        Assert.Equal(new[] { "多家" }, Labels(Lines, "LabelPlayer"));
        Assert.Equal(new[] { "-19200" }, Labels(Lines, "LabelPoint"));
        Assert.Equal("-19200", Play.Label("UI_GameResult/Lose/Point"));
        // The ticket and the 查花猪 payment leave 10000.
        Assert.Equal(30000 - 800 - 19200, GameSave.WinPoint);

        // A mark shown again, as the next drawn game shows it, fades in and then out before it hides.
        UI_tweenDeleg mark = UIMgr.Instance().GetUI("UIGame").GetComponent<UIGame>().UIHuaZhu[0].GetComponent<UI_tweenDeleg>();
        mark.gameObject.SetActive(true);
        mark.TweenDelegate();
        // The mark is still up after 0.7 s and gone by 1.2 s.
        Play.Do("wait 0.7");
        Assert.True(mark.gameObject.activeSelf);
        Play.Do("wait 0.5");
        Assert.False(mark.gameObject.activeSelf);
    }

    // A round won with a kong and a pong: the result screen shows the win, each line of the round and their
    // sum; more gold asks for a video (not watched: nothing given); play again leads to the next game start.
    [Fact]
    public void ResultScreenShowsTheRoundAndPlaysAgain()
    {
        Enter("xuezhan", "Initial1");
        Deal();
        List<string> pressed = PlayRound();
        // Only the three offer buttons may appear. No drawn-game mark is seen in this round.
        Assert.Subset(new HashSet<string>(pressed), new HashSet<string> { "Btn_hu", "Btn_gang", "Btn_peng" });
        List<long> points = Labels(Lines, "LabelPoint").Select(long.Parse).ToList();
        Assert.Contains(Labels(Lines, "LabelAction"), a => a.StartsWith("接炮") || a.StartsWith("自摸"));
        Assert.Equal("+" + points.Sum(), Play.Label("UI_GameResult/Win/Point"));
        Assert.Null(Play.Label("UI_GameResult/Lose/Point"));
        Assert.Equal(30000 - 800 + points.Sum(), GameSave.WinPoint);

        Play.Do("wait 3", "click UI_GameResult/Grid/Buttons/ButtonMoreGold", "wait 1");
        // Pressing for more gold without watching the video leaves the gold unchanged.
        Assert.Equal(30000 - 800 + points.Sum(), GameSave.WinPoint);
        Play.Do("click UI_GameResult/Grid/Buttons/ButtonReplay", "wait 1");
        Assert.False(Shown("UI_GameResult"));
        Assert.True(Shown("UIGame/Btn_StartGame"));
        Deal();
        Assert.Equal(13, Hand().Count);
        // The second deal takes a second 800 ticket.
        Assert.Equal(30000 - 1600 + points.Sum(), GameSave.WinPoint);

        // The next round lost: every line, those the won round showed too, takes the loss's background.
        PlayRound(true);
        Assert.NotNull(Play.Label("UI_GameResult/Lose/Point"));
        // Every line's sprite counts here, those left from the won round too.
        Assert.All(GameObject.Find(Lines).GetComponentsInChildren<UISprite>(), line => Assert.Equal("hengx2_bule", line.spriteName));
    }

    // While a discard is chosen, the tiles whose discard leaves the hand waiting are marked; a marked tile
    // tapped once lists its winning tiles; once discarded, the bulb lists them with their fan and the count left.
    [Fact]
    public void WaitingHintsShowTheWinningTiles()
    {
        Enter("xuezhan", "Initial1");
        Deal();
        for (int step = 0; step < 100 && !(Hand().Count % 3 == 2 && Shown("UIGame/TingHint")); step++)
        {
            Move(false);
        }
        List<int> hand = Hand().Select(t => t.ID).ToList();
        // The fair player discards the given-up suit first, so by the time the hint shows, none of
        // it is left.
        Assert.DoesNotContain(Hand(), t => t.Type == Blank(0));
        // These are the tiles whose discard leaves a hand that wins on at least one tile. Copies
        // of one face count once each, as the marks do.
        List<int> waiting = hand.Where(id => XueLiuRule.Instance().GetHuList(hand.Where(h => h != id).ToArray()).Count > 0).ToList();
        Assert.Equal(waiting.Count, GameObject.Find("UIGame/TingHint").GetComponentsInChildren<UISprite>().Count(s => s.name == "Item(Clone)"));

        int discard = waiting[0];
        int[] rest = hand.Where(h => h != discard).ToArray();
        // Another tile first: after a pong the game has already picked one, which a single tap would discard.
        Play.Do("tile " + hand.First(id => id != discard), "tile " + discard);
        // Winning is taken from the hand without the tile, which counts as in sight although it is
        // not yet discarded.
        Assert.Equal(Winning(rest, discard), Bulb());
        Play.Do("tile " + discard, "wait 1", "click UIGame/ListenToTingPai");
        Assert.Equal(Winning(rest, discard), Bulb());
        Assert.All(Labels("UIGame/TingTile/Container", "LabelReward"), fan => Assert.InRange(int.Parse(fan), 0, 10));
    }

    // The faces a hand wins on, each with the count of its copies not in sight (on the table or the discarded tile).
    static List<string> Winning(int[] hand, int discard)
    {
        HashSet<int> inSight = new HashSet<int> { discard };
        for (int seat = 0; seat < 4; seat++)
        {
            foreach (string root in new[] { "TileRootShow", "TileRootDiscard", "TileRootGoal" })
            {
                inSight.UnionWith(GameObject.Find("Game/Tiles/Player" + seat + "/" + root).GetComponentsInChildren<Tile>().Select(t => t.ID));
            }
        }
        // GetHuList gives tile IDs, so copies are grouped by face. A face with 4 copies, one
        // discarded and one shown, reads "face 2". The list is sorted, as Bulb's is, so the two
        // compare in order.
        return XueLiuRule.Instance().GetHuList(hand).GroupBy(id => TileTool.GetTile(id).Sprite)
            .Select(g => g.Key + " " + g.Count(id => !inSight.Contains(id))).OrderBy(f => f).ToList();
    }

    // The bulb's list: each cell's face and count left.
    static List<string> Bulb()
    {
        return GameObject.Find("UIGame/TingTile/Container").GetComponentsInChildren<UISprite>()
            .Select(s => s.spriteName + " " + s.transform.parent.Find("LabelTile").GetComponent<UILabel>().text).OrderBy(f => f).ToList();
    }

    // Exit while a round runs: the penalty warning, then the lobby, the ticket and a quarter of the gold left taken.
    [Fact]
    public void LeavingMidRoundTakesThePenalty()
    {
        Enter("xuezhan", "Initial1");
        Deal();
        Play.Do("click UIGame/Common/ContainerOther/Btn_Other/Button", "wait 1", "click UIGame/Common/ContainerOther/Pad/Btn_Exit", "wait 1");
        Assert.Equal("对战中退出会受到金币惩罚！\n是否继续？", Play.Label("UI_Warning/Root/Label"));
        Assert.True(UIMgr.Instance().IsOpened("UIGame"));
        Play.Do("click UI_Warning/Root/Grid/Ok", "wait 1");
        Assert.True(UIMgr.Instance().IsOpened("UILobby"));
        Assert.False(Shown("Game"));
        // (30000 − 800) × 3 / 4 = 21900, which the lobby label below shows.
        Assert.Equal((30000 - 800) * 3 / 4, GameSave.WinPoint);
        Assert.Equal("21900", Play.Label("UILobby/HUD/Info/Gold/GoldCount"));
    }

    // The three computer players play a round (they draw, discard and take their turns without the player),
    // and the player's win record kept in PlayerPrefs, which the dealing cheat reads, holds the round's gold.
    [Fact]
    public void ComputerPlayersPlayAndTheWinRecordIsKept()
    {
        Enter("xueliu", "Initial1", 3);
        Deal();
        PlayRound();
        Assert.All(Enumerable.Range(1, 3), seat => Assert.NotEmpty(GameObject.Find("Game/Tiles/Player" + seat + "/TileRootDiscard").GetComponentsInChildren<Tile>()));
        long change = GameSave.WinPoint - 30000;
        List<long> lately = PlayerPrefs.GetString("LatelyWinRateRecord").Split('_').Select(long.Parse).ToList();
        // The record's first entry is the start gold and its second is the ticket, each as a loss.
        Assert.Equal(-30000, lately[0]);
        Assert.Equal(-800, lately[1]);
        // From the ticket on, the entries sum to the gold's change over the round.
        Assert.Equal(change, lately.Skip(1).Sum());
        // RecordLose counts the 30000 of the first entry, so it is taken back out.
        Assert.Equal(change, GameWinRateRecord.Instance.RecordWin - (GameWinRateRecord.Instance.RecordLose - 30000));
    }
}
