using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The gold a win, a kong and a drawn game move, through the play states of a round (PlayTileStateMachine) joined to
// the table's UIGame. The round starts on an empty wall, so it goes straight to the drawn-game state (TilePlayState_LiuJu);
// the tests set the hands and enter the win and kong states as the draw and discard states do.
public class RoundRuleTests
{
    const int Bet = 800; // GameDefine.LowNormal, the first room's bet

    /// <summary>
    /// The round sits at a freshly booted table. The wall is empty, so Update goes to the drawn
    /// game. Each seat holds 100000 gold, so no payment is cut down to the gold left; the refund
    /// test lowers one seat on purpose.
    /// </summary>
    static PlayTileStateMachine Round(GameModel model, out GameInfo info)
    {
        Hands.AtTable();
        UIGame ui = GameObject.Find("UIMgr/UIGame").GetComponent<UIGame>();
        info = new GameInfo(model, 0);
        info.NewRound();
        ui.NewRound();
        info.tileWallArray = new int[0];
        for (int i = 0; i < 4; i++)
        {
            info.playerInfos[i].WinPoint = 100000;
        }
        return new PlayTileStateMachine(ui, info);
    }

    static void Deal(PlayerInfo player, string hand, TileType blank = TileType.None)
    {
        player.tilesHand.Clear();
        player.tilesHand.AddRange(Hands.Ids(hand));
        player.blankTileType = blank;
    }

    /// <summary>
    /// Seat to gold change, leaving out zeros so it compares equal to Last's filtered result. Fewer
    /// values than seats leave the later seats out.
    /// </summary>
    static Dictionary<int, long> Change(params long[] byPlayer)
    {
        Dictionary<int, long> change = new Dictionary<int, long>();
        for (int i = 0; i < byPlayer.Length; i++)
        {
            if (byPlayer[i] != 0)
            {
                change.Add(i, byPlayer[i]);
            }
        }
        return change;
    }

    static Dictionary<int, long> Last(GameInfo info)
    {
        // Zero changes are dropped, so a test lists only the seats the action moved gold for.
        return info.Action.Last().GetPointChange().Where(p => p.Value != 0).ToDictionary(p => p.Key, p => p.Value);
    }

    // Runs the drawn-game state to its end; returns the actions it added after the kong the test set first.
    static IPlayerGameAction[] DrawnGame(PlayTileStateMachine round)
    {
        bool done = false;
        round.onFinish = () => done = true;
        // The 1000-frame bound turns a drawn game that never finishes into a failed assert instead
        // of a hang.
        for (int frame = 0; frame < 1000 && !done; frame++)
        {
            round.Update();
        }
        Assert.True(done);
        // Skip(1) expects the test to have added exactly one action, the kong, before the run.
        return round.gameInfo.Action.Skip(1).ToArray();
    }

    // 血流: a concealed kong (2 bets from each), one discard two players win on (each winner's own fan, all paid by
    // the discarder), then a self-drawn win (the fan's price from each of the other three).
    [Fact]
    public void KongDiscardWinAndSelfDrawnWinMoveTheirPrice()
    {
        GameInfo info;
        PlayTileStateMachine round = Round(GameModel.XueLiu, out info);
        // A full-size wall with tiles still to draw, so the self-drawn win below is not the wall's
        // last tile. As the last-tile test shows, that would add a fan.
        info.tileWallArray = new int[108];
        info.tileIndex = 60;

        Deal(info.playerInfos[1], "9999m123p456p578s");
        // The hand starts with the four 9m, so these are the kong's tiles.
        int[] nines = info.playerInfos[1].tilesHand.Take(4).ToArray();
        // Each state is entered with the acting seat given the turn first.
        round.ChangePlayerRight(1);
        TilePlayState_Gang.TilePlayState_AnGang(nines).EnterState(null, round);
        // 2 bets is 1600 from each of three seats, so the kong maker gets 4800 (6 bets).
        Assert.Equal(Change(-2 * Bet, 6 * Bet, -2 * Bet, -2 * Bet), Last(info));
        Assert.Equal(nines, info.playerInfos[1].tilesShow.Single());
        // 13 dealt minus the 4 laid out leaves 9.
        Assert.Equal(9, info.playerInfos[1].tilesHand.Count);

        // Player 2 waits on 9p for seven pairs (2 fan), player 3 on 6p/9p for a plain hand (0 fan); player 0 discards 9p.
        Deal(info.playerInfos[2], "11m33m55m77p22s44s9p");
        Deal(info.playerInfos[3], "123m456m789s99s78p");
        // Copy [1]: Ids counts copies per call, so player 2's hand already holds copy [0] of 9p.
        int discard = Hands.Faces(TileType.Tong, 9)[1];
        round.ChangePlayerRight(0);
        TilePlayState_Hu.Hu_DianPao(new[] { 2, 3 }, discard).EnterState(null, round);
        // The price is half a bet doubled per fan. For 0 fan it is 400, for 2 fan it is 1600. The
        // discarder pays both: 1600 + 400 = 2000.
        Assert.Equal(Change(-2 * Bet - Bet / 2, 0, 2 * Bet, Bet / 2), Last(info));
        Assert.Equal(PlayTile_Win_type.QiDui, ((PlayerGameAction_Hu)info.Action.Last()).TilesPowers[2].Win_Type);

        // Player 2 draws the last tile of a one-suit hand (2 fan): 2 bets from each other player.
        Deal(info.playerInfos[2], "123p345p567p789p99p");
        round.ChangePlayerRight(2);
        TilePlayState_Hu.Hu_ZiMo(2, info.playerInfos[2].tilesHand.Last()).EnterState(null, round);
        Assert.Equal(Change(-2 * Bet, -2 * Bet, 6 * Bet, -2 * Bet), Last(info));
        Assert.True(info.playerInfos[2].win);

        // Totals over the three actions. Seat 0: -1600 - 2000 - 1600 = -5200. Seat 1: +4800 - 1600
        // = +3200. Seat 2: -1600 + 1600 + 4800 = +4800. Seat 3: -1600 + 400 - 1600 = -2800.
        long[] expected = { 100000 - 6 * Bet - Bet / 2, 100000 + 4 * Bet, 100000 + 6 * Bet, 100000 - 4 * Bet + Bet / 2 };
        Assert.Equal(expected, info.playerInfos.Select(p => p.WinPoint).ToArray());
    }

    // A drawn game (血战, player 3 has won): player 2 made a concealed kong but is not waiting, so its price goes back
    // (退税) and he pays the waiting player 0 for his best hand (查大叫); player 1 still holds his blank suit and pays
    // 4 fan to each other player still in (查花猪), and his blank-suit tile taken as the pair gets him nothing from 查大叫.
    // The marks show over the players.
    [Fact]
    public void DrawnGameRefundsKongsAndChecksBlankSuitAndWaitingHands()
    {
        GameInfo info;
        PlayTileStateMachine round = Round(GameModel.XueZhan, out info);
        // Player 0 holds no Tong and waits on 9s for seven pairs (2 fan). Player 1 holds a 7m of
        // his blank suit, Wan.
        Deal(info.playerInfos[0], "11m33m55m77m22s44s9s", TileType.Tong);
        Deal(info.playerInfos[1], "123456789p123s7m", TileType.Wan);
        Deal(info.playerInfos[2], "1245789p134679s", TileType.Wan);
        info.playerInfos[3].win = true;
        // Player 2 not waiting is what makes his kong's gold go back.
        Assert.Empty(XueLiuRule.Instance().GetHuList(info.playerInfos[2].tilesHand.ToArray()));
        // Added by hand as the round's first action; DrawnGame skips it.
        info.Action.Add(PlayerGameAction_Gang.Gang(Change(-2 * Bet, -2 * Bet, 6 * Bet, -2 * Bet), PlayerGameAction_Gang.GangType.AnGang));

        IPlayerGameAction[] actions = DrawnGame(round);
        Assert.Equal(new[] { typeof(PlayerGameAction_TuiShui), typeof(PlayerGameAction_ChaHuaZhu), typeof(PlayerGameAction_ChaDaJiao) }, actions.Select(a => a.GetType()));
        // The refund is the kong's change reversed, seat by seat.
        Assert.Equal(Change(2 * Bet, 2 * Bet, -6 * Bet, 2 * Bet), actions[0].GetPointChange().Where(p => p.Value != 0).ToDictionary(p => p.Key, p => p.Value));
        // 4 fan is 400 × 16 = 6400 (8 bets) to each of seats 0 and 2. Seat 3 has already won, so
        // it has no entry.
        Assert.Equal(Change(8 * Bet, -16 * Bet, 8 * Bet), actions[1].GetPointChange());
        // Seven pairs, 2 fan: 1600 from seat 2 to seat 0. Seat 1 has no entry.
        Assert.Equal(Change(2 * Bet, 0, -2 * Bet), actions[2].GetPointChange());

        UIGame ui = round.UI;
        // The marks are indexed by seat.
        Assert.Equal(new[] { false, false, true, false }, ui.UITuiShui.Select(s => s.gameObject.activeSelf));
        Assert.Equal(new[] { false, true, false, false }, ui.UIHuaZhu.Select(s => s.gameObject.activeSelf));
        Assert.Equal(new[] { false, false, true, false }, ui.UIDaJiao.Select(s => s.gameObject.activeSelf));
    }

    // 血战: player 2 draws the wall's last tile (海底捞月) and wins while players 1 and 3 have won: the round ends once.
    [Fact]
    public void SelfDrawnWinOnTheLastTileEndsTheRoundOnce()
    {
        GameInfo info;
        PlayTileStateMachine round = Round(GameModel.XueZhan, out info);
        int finished = 0;
        // Counts every finish, so a second end of the round shows as 2.
        round.onFinish = () => finished++;
        // With two seats already won and the wall empty, this win is on the last tile and leaves
        // one seat in.
        info.playerInfos[1].win = info.playerInfos[3].win = true;

        Deal(info.playerInfos[2], "123p345p567p789p99p");
        round.ChangePlayerRight(2);
        TilePlayState_Hu.Hu_ZiMo(2, info.playerInfos[2].tilesHand.Last()).EnterState(null, round);
        Assert.Equal(PlayTile_Special_Title.HaiDiLaoYue, ((PlayerGameAction_Hu)info.Action.Last()).TilesPowers[2].Special_Title);
        // Gives any delayed second finish time to run before the count is checked.
        Play.Do("wait 5");
        Assert.Equal(1, finished);
    }

    // A drawn game with two players not waiting: player 3's kong goes back only up to the gold he has left (退税), and
    // player 0 is paid for the best tile he waits on (6m with its 根, 3 fan, over 4m, 2 fan), taken once for each of the
    // two (查大叫: 6 fan from each).
    [Fact]
    public void DrawnGamePaysTheBestWaitingTileAndRefundsOnlyTheGoldLeft()
    {
        GameInfo info;
        PlayTileStateMachine round = Round(GameModel.XueZhan, out info);
        Deal(info.playerInfos[0], "111m44m5m666m77m89m");
        Deal(info.playerInfos[1], "13579p13579s258m");
        Deal(info.playerInfos[2], "2468p2468s13579m");
        Deal(info.playerInfos[3], "13579m2468p1357s");
        info.Action.Add(PlayerGameAction_Gang.Gang(Change(-2 * Bet, -2 * Bet, -2 * Bet, 6 * Bet), PlayerGameAction_Gang.GangType.AnGang));
        // The refund below is 4800 owed against these 1000 gold.
        info.playerInfos[3].WinPoint = 1000;

        IPlayerGameAction[] actions = DrawnGame(round);
        Assert.Equal(new[] { typeof(PlayerGameAction_TuiShui), typeof(PlayerGameAction_ChaDaJiao) }, actions.Select(a => a.GetType()));
        // Each other seat still gets back 1600, while seat 3 loses only the 1000 he has.
        Assert.Equal(Change(2 * Bet, 2 * Bet, 2 * Bet, -1000), actions[0].GetPointChange());
        // 6 fan is 400 × 64 = 25600 (32 bets) from each of seats 1 and 2. Seat 3, left with no
        // gold by the refund, pays nothing.
        Assert.Equal(Change(64 * Bet, -32 * Bet, -32 * Bet), actions[1].GetPointChange());
    }

    // Player 1 discards 1m, which player 0 (three 1m, waiting on 1m/4m) may win on, kong or pong: he declines the three
    // at once with the cancel button, and the turn passes on.
    [Fact]
    public void DecliningAWinKongAndPongAtOncePassesTheTurn()
    {
        GameInfo info;
        PlayTileStateMachine round = Round(GameModel.XueZhan, out info);
        Deal(info.playerInfos[0], "111m23m456p789p55s");
        // Players 2 and 3 hold no Wan, so only player 0 can claim the 1m.
        Deal(info.playerInfos[2], "2468p2468s13579s");
        Deal(info.playerInfos[3], "2468p2468s13579s");
        round.ChangePlayerRight(1);
        // Copy [3], because player 0's hand holds the first three 1m.
        new TilePlayState_Discard(Hands.Faces(TileType.Wan, 1)[3]).EnterState(null, round);
        Play.Do("wait 2");
        Assert.NotNull(GameObject.Find("UIGame/PlayTile/Btn_hu"));
        Assert.NotNull(GameObject.Find("UIGame/PlayTile/Btn_gang"));
        Play.Do("click UIGame/PlayTile/Btn_cancl", "wait 1");
        // The turn goes to the seat after the discarder.
        Assert.Equal(2, round.PlayerID);
    }
}
