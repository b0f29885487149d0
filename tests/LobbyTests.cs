/*
 * Drives the lobby end to end through Play: each test boots on a save folder, either a fresh one
 * or one filled by Saves, clicks and waits by path, then checks labels, sprites, opened screens
 * and GameSave values. A fresh save starts with 30000 gold. Saves and Restart both set
 * EngineHost.PersistentDataPath, and Play.Boot sets it again, so the folder must be chosen before
 * the boot that uses it. Restart boots again on a kept folder to check what a run leaves behind.
 * LobbyRuleTests builds its cases on Saves, Opened and Lobby.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The lobby's jobs (1-9, 18), played as a player does: boot, click, wait, read the screen and the saves.
public class LobbyTests
{
    /// <summary>
    /// The lobby's gold count and the reward pop-up's amount label; tests read both after a gain to
    /// check that the screen matches GameSave.WinPoint.
    /// </summary>
    const string Gold = "UILobby/HUD/Info/Gold/GoldCount";
    const string Reward = "UIGongXiHuoDe/GongXi/Items/Item/Label";

    // A new save folder holding what `write` saves, as a saved game would hold it.
    internal static string Saves(Action write)
    {
        // The folder is made and set as the save path before `write` runs, so the GameSave values
        // it sets land here and not in the folder the previous boot used.
        string data = Directory.CreateTempSubdirectory("mahjong").FullName;
        EngineHost.PersistentDataPath = data;
        write();
        return data;
    }

    // Starts the game again on the same saves, as a new process: nothing of the last run is kept in memory,
    // so the saves are read again from the PlayerPrefs file.
    internal static void Restart(string data)
    {
        // An empty folder is set first and Play.Boot then sets the path back to `data`, so the
        // boot starts from a different path than the run before it.
        EngineHost.PersistentDataPath = Directory.CreateTempSubdirectory("mahjong").FullName;
        PlayerPrefs.HasKey("WinPoint");
        Play.Boot(data);
    }

    internal static bool Opened(string screen)
    {
        return UIMgr.Instance().IsOpened(screen);
    }

    static string Sprite(string path)
    {
        // GameObject.Find gives null when nothing is at the path, so GetComponent then throws and
        // a missing switch or icon fails the test at once.
        return GameObject.Find(path).GetComponent<UISprite>().spriteName;
    }

    [Fact]
    public void StartReachesTheLobbyWithTheSavesAndTheDailySignIn()
    {
        // Level and experience bar both come from Exp: 30 shows level 2 with 30 of 50.
        Play.Boot(Saves(() =>
        {
            GameSave.WinPoint = 123456;
            GameSave.Exp = 30;
        }));

        Assert.True(Opened("UILobby"));
        Assert.Equal("123456", Play.Label(Gold));
        Assert.Equal("2", Play.Label("UILobby/HUD/Info/PlayerCase/level/Lv/Label"));
        Assert.Equal("30/50", Play.Label("UILobby/HUD/Info/PlayerCase/level/Experience/Label"));
        Assert.True(Opened("UIGameSign"));
        AudioSource music = SoundManager.Instance.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal("music_Lobby", music.clip.name);

        // The last level's experience reached: the top level, out of the last level's experience.
        Play.Boot(Saves(() => GameSave.Exp = 300000));
        // The level stops at 19, and the bar's target is the same 300000 as the count.
        Assert.Equal("19", Play.Label("UILobby/HUD/Info/PlayerCase/level/Lv/Label"));
        Assert.Equal("300000/300000", Play.Label("UILobby/HUD/Info/PlayerCase/level/Experience/Label"));
    }

    [Fact]
    public void SignInGivesTheDaysGoldOncePerDay()
    {
        // A fresh save folder with nothing signed yet, so the sign-in screen opens by itself.
        Play.Boot();
        string data = EngineHost.PersistentDataPath;
        Play.Do("click UIGameSign/getSign", "wait 1");

        // Day one of the row pays 1000: 30000 becomes 31000, both counters go to 1 and the sign
        // date is today.
        Assert.Equal("1000", Play.Label(Reward));
        Assert.Equal("31000", Play.Label(Gold));
        Assert.Equal(1, GameSave.CheckCount);
        Assert.Equal(1, GameSave.BtnCount);
        Assert.Equal(DateTime.Today, GameSave.CheckTime);
        // A second sign on the same day opens no reward and leaves the gold at 31000.
        Play.Do("click UIGongXiHuoDe/GongXi/Btn", "click UI_WeChat/Root/Close",
            "click UILobby/HUD/Btn_Sign", "click UIGameSign/getSign");
        Assert.False(Opened("UIGongXiHuoDe"));
        Assert.Equal(31000, GameSave.WinPoint);

        // After the restart, the sign date read back is today's, so the screen stays shut, a
        // further sign gives nothing and the counters keep their values.
        Restart(data);

        Assert.False(Opened("UIGameSign"));
        Play.Do("click UILobby/HUD/Btn_Sign", "click UIGameSign/getSign");
        Assert.Equal("1", Play.Label("UIGameSign/Sprite/CumulativeLabel/Day"));
        Assert.False(Opened("UIGongXiHuoDe"));
        Assert.Equal(31000, GameSave.WinPoint);
        Assert.Equal(1, GameSave.CheckCount);
    }

    [Fact]
    public void LuckyDrawWithAndWithoutAFreeDraw()
    {
        Play.Boot();
        // The sign-in and WeChat screens that sit over the lobby are closed before the wheel is
        // opened; the fresh save holds one free draw.
        Play.Do("click UIGameSign/close", "click UI_WeChat/Root/Close", "click UILobby/HUD/Btn_Turn",
            "click UILuckdraw/Luck/draw/free", "wait 5");

        // The prize is not fixed here, so it is read from the pop-up, and the gold is checked
        // against it.
        long prize = long.Parse(Play.Label(Reward));
        Assert.Equal(30000 + prize, GameSave.WinPoint);
        Assert.Equal((30000 + prize).ToString(), Play.Label(Gold));
        Assert.Equal(0, GameSave.FreeLuckDraw);
        Assert.Equal("0", Play.Label("UILuckdraw/Luck/TiShi/chance/ChiShu"));

        // With no draw left, the free button raises a warning instead of spinning; after Ok and
        // the same five-second wait, no draw is counted, no gold moves and no reward shows.
        Play.Do("click UIGongXiHuoDe/GongXi/Btn", "click UILuckdraw/Luck/draw/free");
        Assert.StartsWith("没有抽奖次数", Play.Label("UI_Warning/Root/Label"));
        Play.Do("click UI_Warning/Root/Grid/Ok", "wait 5");
        Assert.Equal(0, GameSave.FreeLuckDraw);
        Assert.Equal("0", Play.Label("UILuckdraw/Luck/TiShi/chance/ChiShu"));
        Assert.Equal(30000 + prize, GameSave.WinPoint);
        Assert.False(Opened("UIGongXiHuoDe"));
    }

    [Fact]
    public void ShopBuyUnpaidThenPaid()
    {
        Play.Boot();
        Play.Do("click UILobby/Btn_Left/Btn_Shop");
        // configs[1] is the pack behind the yuan1 button, so its price and gold labels must match
        // the config before buying.
        UIRecharge.Config pack = UIMgr.Instance().GetUI("UIRecharge").GetComponent<UIRecharge>().configs[1];
        Assert.Equal("¥" + pack.rmb, Play.Label("UIRecharge/Container/Btn_Recharge/yuan1/rmb"));
        Assert.Equal(pack.gold.ToString(), Play.Label("UIRecharge/Container/Btn_Recharge/yuan1/Gold"));
        GameObject buy = GameObject.Find("UIRecharge/Container/Btn_Recharge/yuan1/buy");

        // The device answers unpaid on the next frame.
        Assert.True(UICamera.Click(buy));
        // UIBlock covers the shop while the purchase is outstanding. It is gone one frame later,
        // when the unpaid answer arrives.
        Assert.True(Opened("UIBlock"));
        Play.Do("wait 1");
        Assert.False(Opened("UIBlock"));
        Assert.Equal(30000, GameSave.WinPoint);
        // An unpaid purchase changes neither the gold nor the first-purchase flag.
        Assert.False(GameSave.IsFirstPruchase);

        // The payment goes through: the Android side calls back with the order's product id before anything else.
        Assert.True(UICamera.Click(buy));
        // The callback names the pack by its message field.
        AndroidSDK.Instance.PayCallBack(pack.message);
        Play.Do("wait 1");
        Assert.False(Opened("UIBlock"));
        // The balance rises by the pack's gold plus 12000, and the reward pop-up shows that same
        // sum; the pending order is then cleared.
        long paid = 30000 + pack.gold + 12000;
        Assert.Equal(paid, GameSave.WinPoint);
        Assert.Equal(paid.ToString(), Play.Label(Gold));
        Assert.Equal((pack.gold + 12000).ToString(), Play.Label(Reward));
        Assert.True(GameSave.IsFirstPruchase);
        Assert.Equal(string.Empty, AndroidSDK.Instance.UnCompletePay);
    }

    [Fact]
    public void FirstRechargeGiftLeadsToTheShopThenGivesItsGoldOnce()
    {
        Play.Boot();
        Play.Do("click UILobby/Btn_Left/Btn_Firstrecharge");
        // Before any purchase, the gift's button shows its first text and leads to the shop,
        // closing the gift screen.
        Assert.Equal("立即前往", Play.Label("UI_Firstrecharge/Firstrecharge/Btn_Go/Label"));
        Play.Do("click UI_Firstrecharge/Firstrecharge/Btn_Go");
        Assert.True(Opened("UIRecharge"));
        Assert.False(Opened("UI_Firstrecharge"));

        UIRecharge.Config pack = UIMgr.Instance().GetUI("UIRecharge").GetComponent<UIRecharge>().configs[1];
        UICamera.Click(GameObject.Find("UIRecharge/Container/Btn_Recharge/yuan1/buy"));
        // Pack 1 is bought and paid, then the shop is left; leaving brings the gift screen back
        // with its claim text.
        AndroidSDK.Instance.PayCallBack(pack.message);
        Play.Do("click UIGongXiHuoDe/GongXi/Btn", "click UIRecharge/Container/Esc");
        long gold = GameSave.WinPoint;

        Assert.True(Opened("UI_Firstrecharge"));
        Assert.Equal("立即领取", Play.Label("UI_Firstrecharge/Firstrecharge/Btn_Go/Label"));
        Play.Do("click UI_Firstrecharge/Firstrecharge/Btn_Go");
        // Claiming adds exactly 60000 on top of what the purchase gave. The lobby and the pop-up
        // both show it, and IsFirstGetted is set.
        Assert.Equal(gold + 60000, GameSave.WinPoint);
        Assert.Equal((gold + 60000).ToString(), Play.Label(Gold));
        Assert.Equal("60000", Play.Label(Reward));
        Assert.True(GameSave.IsFirstGetted);

        Play.Do("click UIGongXiHuoDe/GongXi/Btn", "click UILobby/Btn_Left/Btn_Firstrecharge");
        Assert.Equal("已领取", Play.Label("UI_Firstrecharge/Firstrecharge/Btn_Go/Label"));
        // Once claimed, the button text changes again, and a further click neither pays nor opens
        // the reward pop-up.
        Play.Do("click UI_Firstrecharge/Firstrecharge/Btn_Go");
        Assert.Equal(gold + 60000, GameSave.WinPoint);
        Assert.False(Opened("UIGongXiHuoDe"));
    }

    [Fact]
    public void SettingsSwitchesActAndAreKept()
    {
        Play.Boot();
        string data = EngineHost.PersistentDataPath;
        const string root = "UIGameSetting/Container/SwitchRoot/";
        // One click each flips Sound from on to off and ClickOnPlay from off to on; the switch
        // sprite and GameSetting must agree.
        Play.Do("click UILobby/HUD/Btn_Setting", "click " + root + "Switch1_Sound", "click " + root + "Switch4_ClickOnPlay");

        Assert.Equal("SheZhi_guan", Sprite(root + "Switch1_Sound"));
        Assert.Equal("SheZhi_kai", Sprite(root + "Switch4_ClickOnPlay"));
        Assert.False(GameSetting.Instance.SoundEffect);
        Assert.True(GameSetting.Instance.ClickOnplay);

        // Help opens and closes.
        Play.Do("click UIGameSetting/Container/Help");
        Assert.True(Opened("UIGameHelp"));
        Play.Do("click UIGameHelp/Root/Grid/Close");
        Assert.False(Opened("UIGameHelp"));

        // The reward pop-up keeps quiet with sound effects off.
        Play.Do("click UIGameSign/getSign");
        Assert.True(Opened("UIGongXiHuoDe"));
        // The sign reward opens the pop-up, whose AudioSource must stay silent while sound effects
        // are off.
        Assert.False(GameObject.Find("UIGongXiHuoDe").GetComponent<AudioSource>().isPlaying);

        Restart(data);
        Play.Do("click UILobby/HUD/Btn_Setting");
        // After the restart the six switches read back as saved: Sound off and ClickOnPlay on from
        // this test, the others as this test left them. Each path joins the index and the name, so
        // both arrays must stay in switch order.
        string[] shown = { "SheZhi_kai", "SheZhi_guan", "SheZhi_kai", "SheZhi_kai", "SheZhi_kai", "SheZhi_guan" };
        string[] names = { "Music", "Sound", "Shake", "Localism", "ClickOnPlay", "EnlargeBrand" };
        for (int i = 0; i < names.Length; i++)
        {
            Assert.Equal(shown[i], Sprite(root + "Switch" + i + "_" + names[i]));
        }
    }

    [Fact]
    public void AvatarChangesOnlyWhenConfirmed()
    {
        Play.Boot();
        string data = EngineHost.PersistentDataPath;
        const string player = "UILobby/HUD/Info/PlayerCase/Player";
        // Picking icon 2 and then closing keeps IconID 0 and the lobby's sprite; only Btn_OK
        // commits a pick.
        Play.Do("click " + player, "click UI_ChoosePlayerIcon/Root/Icons/Icon_2", "click UI_ChoosePlayerIcon/Root/Grid/Close");
        Assert.False(Opened("UI_ChoosePlayerIcon"));
        Assert.Equal(0, GameSave.IconID);
        Assert.Equal(GameDefine.PlAYER_ICON[0], Sprite(player));

        Play.Do("click " + player, "click UI_ChoosePlayerIcon/Root/Icons/Icon_4", "click UI_ChoosePlayerIcon/Root/Btn_OK");
        Assert.False(Opened("UI_ChoosePlayerIcon"));
        Assert.Equal(4, GameSave.IconID);
        Assert.Equal(GameDefine.PlAYER_ICON[4], Sprite(player));

        // The confirmed icon 4 survives a restart.
        Restart(data);
        Assert.Equal(GameDefine.PlAYER_ICON[4], Sprite(player));
    }

    [Fact]
    public void WeChatCodeTypedIsWrong()
    {
        Play.Boot();
        // The type command fills the input with 12345, which the screen rejects: a warning shows,
        // no gold is given and the weekly weal flag stays false.
        Play.Do("click UILobby/Btn_Left/Btn_WeiXin", "type UI_WeChat/Root/Input 12345", "click UI_WeChat/Root/ReceiveAReward");

        Assert.Equal("您当前输入的兑换码有误!", Play.Label("UI_Warning/Root/Label"));
        Assert.Equal(30000, GameSave.WinPoint);
        Assert.False(GameSave.IsGetWeekWeal);
        Play.Do("click UI_Warning/Root/Grid/Close", "click UI_WeChat/Root/Close");
        Assert.False(Opened("UI_WeChat"));
        Assert.False(Opened("UI_Warning"));
    }

    // The lobby's state, which the app's state machine made; the weal screen is opened only through it.
    internal static StateLobby Lobby()
    {
        // myState is private on UILobby, so it is read by reflection; if the field were renamed,
        // GetField would return null and GetValue would throw.
        FieldInfo state = typeof(UILobby).GetField("myState", BindingFlags.Instance | BindingFlags.NonPublic);
        return (StateLobby)state.GetValue(UIMgr.Instance().GetUI("UILobby").GetComponent<UILobby>());
    }

    [Fact]
    public void WealGivesReliefMoney()
    {
        Play.Boot(Saves(() => GameSave.WinPoint = 1000));
        // 1000 gold still qualifies for relief; LobbyRuleTests shows that more than 1000 is
        // refused.
        Lobby().PlayWeal();
        Play.Do("wait 1", "click UI_Weal/Weal/Btn_Weal/Relief1/Btn");

        Assert.False(Opened("UI_Weal"));
        Assert.Equal("领取", Play.Label("UI_Warning/Root/Grid/Close/Label"));
        // The weal screen closes on the click, and the warning's button claims the relief: 4000 is
        // paid, 1000 becomes 5000 and one relief is counted.
        Play.Do("click UI_Warning/Root/Grid/Close");
        Assert.Equal(5000, GameSave.WinPoint);
        Assert.Equal("5000", Play.Label(Gold));
        Assert.Equal("4000", Play.Label(Reward));
        Assert.Equal(1, GameSave.RellieveTime);
    }
}
