using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules the lobby's jobs rest on: the sign-in row, the relief limit, the lucky draw's weights.
public class LobbyRuleTests
{
    const string Reward = "UIGongXiHuoDe/GongXi/Items/Item/Label";

    /// <summary>
    /// The last sign was `daysAgo` days back, with `row` days of the week's row and `cumulative`
    /// signs in all. The sign screen opens by itself, and today's sign is taken.
    /// </summary>
    static void SignedBefore(int daysAgo, int row, int cumulative)
    {
        Play.Boot(LobbyTests.Saves(() =>
        {
            GameSave.CheckTime = DateTime.Today.AddDays(-daysAgo);
            GameSave.BtnCount = row;
            GameSave.CheckCount = cumulative;
        }));
        Assert.True(LobbyTests.Opened("UIGameSign"));
        Play.Do("click UIGameSign/getSign");
    }

    [Fact]
    public void SignInAfterAMissedDay()
    {
        // A missed day keeps the week's row: the next sign is its next day.
        SignedBefore(3, 3, 10);
        // Day four of the row pays 2500, so 30000 + 2500 = 32500. The row goes from 3 to 4 and the
        // total from 10 to 11.
        Assert.Equal("2500", Play.Label(Reward));
        Assert.Equal(32500, GameSave.WinPoint);
        Assert.Equal(4, GameSave.BtnCount);
        Assert.Equal(11, GameSave.CheckCount);

        // A full row starts over at day one.
        SignedBefore(3, 7, 10);
        // Day one pays 1000, so the gold is 31000. The total still grows by one.
        Assert.Equal("1000", Play.Label(Reward));
        Assert.Equal(31000, GameSave.WinPoint);
        Assert.Equal(1, GameSave.BtnCount);
        Assert.Equal(11, GameSave.CheckCount);
    }

    [Fact]
    public void SeventhDayGivesTheExtraRewardOnce()
    {
        // Yesterday closed day six, so today is day seven: 5000 (35000 gold) and one extra reward
        // waiting.
        SignedBefore(1, 6, 6);
        Assert.Equal("5000", Play.Label(Reward));
        Assert.Equal(35000, GameSave.WinPoint);
        Assert.Equal(1, GameSave.ContinuousRewardCount);

        // The extra reward adds 2000, making 37000, which the lobby shows too; none is left after
        // it.
        Play.Do("click UIGongXiHuoDe/GongXi/Btn", "click UILobby/HUD/Btn_Sign", "click UIGameSign/getReward");
        Assert.Equal(37000, GameSave.WinPoint);
        Assert.Equal("2000", Play.Label(Reward));
        Assert.Equal(0, GameSave.ContinuousRewardCount);
        Assert.Equal("37000", Play.Label("UILobby/HUD/Info/Gold/GoldCount"));

        // A second ask gives nothing, and the button shows btn_back.
        Play.Do("click UIGongXiHuoDe/GongXi/Btn", "click UILobby/HUD/Btn_Sign", "click UIGameSign/getReward");
        Assert.Equal(37000, GameSave.WinPoint);
        Assert.Equal("btn_back", GameObject.Find("UIGameSign/getReward").GetComponent<UISprite>().spriteName);
    }

    // Opens the weal screen with `gold`, `taken` reliefs since `hoursAgo`, and asks for relief.
    static void AskRelief(long gold, int taken, double hoursAgo)
    {
        Play.Boot(LobbyTests.Saves(() =>
        {
            GameSave.WinPoint = gold;
            GameSave.RellieveTime = taken;
            // RellieveTime counts the reliefs taken; RellieveDay is when the period began.
            GameSave.RellieveDay = DateTime.Now.AddHours(-hoursAgo);
        }));
        LobbyTests.Lobby().PlayWeal();
        Play.Do("wait 1", "click UI_Weal/Weal/Btn_Weal/Relief1/Btn");
    }

    [Fact]
    public void ReliefAtMostThreeTimesInTwelveHours()
    {
        // The third relief of the period is given; with more than 1000 gold none is.
        AskRelief(0, 2, 1);
        // Relief pays 4000 on the warning's button: 0 + 4000, the third of three.
        Play.Do("click UI_Warning/Root/Grid/Close", "click UIGongXiHuoDe/GongXi/Btn");
        Assert.Equal(4000, GameSave.WinPoint);
        Assert.Equal(3, GameSave.RellieveTime);
        LobbyTests.Lobby().PlayWeal();
        Play.Do("wait 1", "click UI_Weal/Weal/Btn_Weal/Relief1/Btn");
        // 4000 is more than 1000, so the next ask gets only the pop-up.
        Assert.Contains("大于1000", Play.Label("UI_PopUp/PopUp/Label"));
        Assert.False(LobbyTests.Opened("UI_Warning"));
        Assert.Equal(4000, GameSave.WinPoint);

        // A fourth asks for a video ad, which is not watched.
        AskRelief(0, 3, 11);
        // Eleven hours in, it is still the same period: nothing is paid and the count stays 3.
        Play.Do("click UI_Warning/Root/Grid/Close", "wait 1");
        Assert.Equal(0, GameSave.WinPoint);
        Assert.Equal(3, GameSave.RellieveTime);
        Assert.False(LobbyTests.Opened("UIGongXiHuoDe"));

        // Twelve hours on, the count starts again.
        AskRelief(0, 3, 13);
        // Thirteen hours in, a new period has begun: relief is paid, the count is 1, and the
        // period starts again now.
        Play.Do("click UI_Warning/Root/Grid/Close");
        Assert.Equal(4000, GameSave.WinPoint);
        Assert.Equal(1, GameSave.RellieveTime);
        Assert.True((DateTime.Now - GameSave.RellieveDay).TotalMinutes < 1);
    }

    [Fact]
    public void LuckyDrawNeverGivesAZeroWeightPrize()
    {
        Play.Boot(LobbyTests.Saves(() => GameSave.FreeLuckDraw = 10));
        // The weights are set on the live configs before the wheel opens.
        UI_Luckdraw.Config[] prizes = UIMgr.Instance().GetUI("UILuckdraw").GetComponent<UI_Luckdraw>().configs;
        for (int i = 0; i < prizes.Length; i++)
        {
            // Only prizes 1 and 7 have any weight.
            prizes[i].weigth = i == 1 || i == 7 ? 1 : 0;
        }
        Play.Do("click UILobby/HUD/Btn_Turn");
        Transform wheel = GameObject.Find("UILuckdraw/Luck/draw/free").transform;

        long gold = GameSave.WinPoint;
        HashSet<int> won = new HashSet<int>();
        for (int draw = 0; draw < 10; draw++)
        {
            Play.Do("click UILuckdraw/Luck/draw/free", "wait 5");
            // The prize is told by its money, so prizes 1 and 7 must differ in money from every
            // prize before them.
            int prize = Array.FindIndex(prizes, p => p.money.ToString() == Play.Label(Reward));
            Assert.True(prize == 1 || prize == 7, "prize " + prize);
            gold += prizes[prize].money;
            Assert.Equal(gold, GameSave.WinPoint);
            // The wheel stops with the prize's sector at the pointer.
            Assert.Equal((360 - 45 * prize) % 360, Mathf.RoundToInt(wheel.localEulerAngles.z) % 360);
            won.Add(prize);
            Play.Do("click UIGongXiHuoDe/GongXi/Btn");
        }
        // If the draw goes by weight, each prize is 1 in 2, and one of them missing from ten draws
        // has odds of 2 in 1024.
        Assert.Equal(2, won.Count);
        // Ten free draws were given and ten spent.
        Assert.Equal(0, GameSave.FreeLuckDraw);
    }

    [Fact]
    public void UnfinishedOrderIsMadeGoodOnlyForItsOwnOrder()
    {
        // An order is left open in the saves.
        Play.Boot(LobbyTests.Saves(() => PlayerPrefs.SetString("UnCompletePay", "gold_pack_6")));
        Play.Do("click UILobby/Btn_Left/Btn_Shop", "click UIRecharge/Container/Esc");

        // The Android side answers with another order: a toast, nothing given, the order still open.
        AndroidSDK.Instance.ReplenishmentCallBack("gold_pack_1");
        // 30000 is the new save's gold, untouched.
        Assert.Equal(30000, GameSave.WinPoint);
        Assert.Equal("gold_pack_6", AndroidSDK.Instance.UnCompletePay);

        AndroidSDK.Instance.ReplenishmentCallBack("gold_pack_6");
        Play.Do("wait 1");
        // The pack's 60000 plus 12000 more makes 102000, and the open order is cleared.
        Assert.Equal(30000 + 60000 + 12000, GameSave.WinPoint);
        Assert.Equal(string.Empty, AndroidSDK.Instance.UnCompletePay);
    }
}
