using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

// The services (jobs 19-22): sound, the Android SDK bridge, the keys that wipe the saves, the components scenes place.
public class ServiceTests
{
    // What the game logs (Debug.Log, the stand-ins' "[Audio]"/"[Android]" lines) while `run` runs.
    static string Logged(Action run)
    {
        // Restored in finally, so a throwing `run` does not leave later tests' output captured.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            run();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    static string[] AndroidCalls(string log)
    {
        // Takes the call name up to the first non-word character, so "ShowInterstitialAd(0)" gives
        // "ShowInterstitialAd".
        return Regex.Matches(log, @"\[Android\] (\w+)").Select(m => m.Groups[1].Value).ToArray();
    }

    // Lobby music, the reward pop-up's own sound (UI_Sound), table music; with a female avatar every voice of
    // the player's seat is a female (_g_) Sichuan clip, each found; each win voice comes with its win sound; the
    // result screen's sound.
    [Fact]
    public void SoundsOfTheLobbyAndOfAPlayedRound()
    {
        Play.Boot();
        AudioSource music = GameObject.Find("SoundManager").GetComponent<AudioSource>();
        Assert.Equal("music_Lobby", music.clip.name);
        Assert.True(music.isPlaying);
        Assert.Contains("UIGongXiHuoDe(Clone) plays GongXiHuoDe", Logged(() => Play.Do("click UIGameSign/getSign")));
        // Closes the pop-ups and picks Icon_3, the avatar whose seat's voices are checked below as
        // female.
        Play.Do("click UIGongXiHuoDe/GongXi/Btn", "click UI_WeChat/Root/Close", "click UILobby/HUD/Info/PlayerCase/Player",
            "click UI_ChoosePlayerIcon/Root/Icons/Icon_3", "click UI_ChoosePlayerIcon/Root/Btn_OK");

        string log = Logged(() => { Hands.ToTable(); TableTests.Deal(); TableTests.PlayRound(); });

        Assert.Equal("music_Game", music.clip.name);
        // Only seat 0's voices are checked for the female Sichuan prefix.
        string[] voices = Regex.Matches(log, @"Player0 plays once (\S+)").Select(m => m.Groups[1].Value).ToArray();
        Assert.NotEmpty(voices);
        Assert.All(voices, v => Assert.StartsWith("sc_g_", v));
        Assert.DoesNotContain("without a clip", log);
        // This round has a win on a discard (the player's) and a self-drawn one.
        Assert.Contains("Player0 plays once sc_g_hu", log);
        // The underscore before "hu" and the line end keep "huDianPao" and longer clip names out
        // of the count.
        Assert.Single(Regex.Matches(log, @"once \S+_hu\r?\n"));
        Assert.Single(Regex.Matches(log, "once huDianPao"));
        Assert.Single(Regex.Matches(log, @"once \S+_zimo\r?\n"));
        Assert.Single(Regex.Matches(log, "once huZiMo"));
        Assert.Matches("UI_GameResult plays (win|lose)", log);
    }

    // Every tile of the set and every action has its voice for each gender (_g_ for a female seat): Sichuan while the
    // dialect switch is on, the Default (Mandarin) clips once it is off.
    [Fact]
    public void EveryTileAndActionHasAVoiceByGenderAndDialect()
    {
        Hands.AtTable();
        // The array index must equal the SoundManager.Action value.
        string[] actions = { "zimo", "hu", "chi", "peng", "gang", "angang", "ting" }; // SoundManager.Action in order
        foreach (bool dialect in new[] { true, false })
        {
            bool[] switches = GameSetting.Instance.SettingBool;
            // Switch 3 is the dialect. The array is set back through the property so its setter
            // sees the change.
            switches[3] = dialect;
            GameSetting.Instance.SettingBool = switches;
            foreach (PlayerGender gender in new[] { PlayerGender.Male, PlayerGender.Female })
            {
                string prefix = (dialect ? "sc_" : "pt_") + (gender == PlayerGender.Female ? "g_" : "");
                foreach (Tile tile in TilesAssetManager.Instance.AllTiles)
                {
                    // SiChuan is always passed; the switch alone decides between sc_ and pt_.
                    AudioClip clip = SoundManager.Instance.GetTile(DialectVoiceType.SiChuan, gender, tile);
                    // For a female seat with the dialect on, 5 Tong gives "sc_g_5tong".
                    Assert.Equal(prefix + tile.TypeID + tile.Type.ToString().ToLower(), clip.name);
                }
                for (int a = 0; a < actions.Length; a++)
                {
                    AudioClip clip = SoundManager.Instance.GetAciton(DialectVoiceType.SiChuan, gender, (SoundManager.Action)a);
                    Assert.Equal(prefix + actions[a], clip.name);
                }
            }
        }
    }

    // Sign-in at start and lobby entry; the banner hidden in the lobby, shown at the table, hidden in its
    // settings and shown when they close; free gold by video answered not watched (no gold); the rate prompt on the
    // result screen; the back key quits.
    [Fact]
    public void AndroidSdkFromStartToQuit()
    {
        // The lobby hides the banner right after sign-in and lobby entry.
        Assert.Equal(new[] { "Login", "LobbyEnter", "DestroyBannerAd" }, AndroidCalls(Logged(() => Play.Boot())));
        Hands.ToTable();
        string log = Logged(() => Play.Do("click UIGame/Btn_StartGame", "wait 1",
            "click UIGame/Common/ContainerOther/Pad/Btn_Setting", "click UIGameSetting/escButton"));
        // Shown at the table, removed while the settings are open, shown again when they close.
        Assert.Equal(new[] { "ShowBannerAd", "DestroyBannerAd", "ShowBannerAd" }, AndroidCalls(log));
        long gold = GameSave.WinPoint;
        Assert.Equal(new[] { "ShowVideoAd" }, AndroidCalls(Logged(() => Play.Do("click UIGame/Btn_FreeGold", "wait 1"))));
        // A video answered but not watched pays no gold.
        Assert.Equal(gold, GameSave.WinPoint);

        Assert.Contains("Rate", AndroidCalls(Logged(() => TableTests.PlayRound())));

        Assert.False(EngineHost.QuitRequested);
        Play.Do("key Escape", "wait 1");
        Assert.True(EngineHost.QuitRequested);
    }

    // The pause is measured in real time (DateTime.Now): the test moves the saved pause time back as a real pause of
    // that length would leave it. A short pause shows nothing; one over 5 s asks the interstitial, and when the ad
    // closes the music plays again; with GameDefine.PauseBackIsShowInterstitial cleared, one such return is skipped.
    [Fact]
    public void InterstitialOnlyAfterAPauseLongerThanFiveSeconds()
    {
        Play.Boot();
        AudioSource music = GameObject.Find("SoundManager").GetComponent<AudioSource>();
        FieldInfo pausedAt = typeof(AppliactionMain).GetField("pauseTime", BindingFlags.Instance | BindingFlags.NonPublic);
        Action longPause = () =>
        {
            Play.Do("pause");
            // Six seconds back is past the 5-second limit.
            pausedAt.SetValue(GameObject.Find("AppliactionMain").GetComponent<AppliactionMain>(), DateTime.Now.AddSeconds(-6));
            EngineHost.Pause(false);
            // Stopped here, so isPlaying afterwards shows the ad's close started the music again.
            music.Stop(); // the ad covers the game
            Play.Do("wait 1");
        };

        // "wait 6" moves game time only, and the pause is measured with DateTime.Now, so it counts
        // as short.
        Assert.DoesNotContain("ShowInterstitialAd", Logged(() => Play.Do("pause", "wait 6", "resume", "wait 1")));
        Assert.Contains("[Android] ShowInterstitialAd(0)", Logged(longPause));
        Assert.True(music.isPlaying);

        GameDefine.PauseBackIsShowInterstitial = false;
        Assert.DoesNotContain("ShowInterstitialAd", Logged(longPause));
        // Set back after the skipped return, so only one return is skipped.
        Assert.True(GameDefine.PauseBackIsShowInterstitial);
    }

    // The online parameters, as the Android side sends them: a value named sets its GameDefine field (the room shows
    // the new bet); one absent or not a number leaves its field as it was.
    [Fact]
    public void OnlineParametersSetTheGameDefineValuesTheyName()
    {
        Play.Boot();
        // GameDefine fields are static and outlive this test, so they are restored in finally.
        int lowNormal = GameDefine.LowNormal, midNormal = GameDefine.MidNormal, countDown = GameDefine.VIDEO_COUNTDOWN;
        bool goodLuck = GameDefine.PLAYER_DEALTILES_GOODLUCK;
        try
        {
            // VideoCountDown is not a number and MidNormal is absent; both must stay as they were.
            GameObject.Find("AndroidSDK").SendMessage("GetParam", "{\"LowNormal\":\"900\",\"GoodLuck\":\"1\",\"VideoCountDown\":\"soon\"}");
            Play.Do("click UILobby/Start/Btn_xuezhan", "wait 1");

            Assert.Equal("900", Play.Label("UI_Room/Right/RoomRoot/Initial1/Lesser_value"));
            Assert.Equal(midNormal.ToString(), Play.Label("UI_Room/Right/RoomRoot/Intermediate2/Lesser_value"));
            Assert.Equal(countDown, GameDefine.VIDEO_COUNTDOWN);
        }
        finally
        {
            GameDefine.LowNormal = lowNormal;
            GameDefine.VIDEO_COUNTDOWN = countDown;
            GameDefine.PLAYER_DEALTILES_GOODLUCK = goodLuck;
        }
    }

    // Backspace anywhere, Space in the lobby and Home at the table wipe the saves; Home in the lobby and Space
    // at the table do not.
    [Fact]
    public void KeysWipeTheSavesWhereTheCodeSays()
    {
        Play.Boot();
        GameSave.WinPoint = 50000;
        Play.Do("key Home");
        Assert.Equal(50000, GameSave.WinPoint);
        Play.Do("key Space");
        Assert.False(PlayerPrefs.HasKey("WinPoint"));

        GameSave.WinPoint = 50000;
        Hands.ToTable();
        Play.Do("key Space");
        Assert.Equal(50000, GameSave.WinPoint);
        Play.Do("key Home");
        Assert.False(PlayerPrefs.HasKey("WinPoint"));

        GameSave.WinPoint = 50000;
        Play.Do("key Backspace");
        Assert.False(PlayerPrefs.HasKey("WinPoint"));
    }

    // The reward pop-up's gold rain (at most `max` coins, born above the screen, falling, and born there again
    // once fallen below it), the lucky-draw lamps replayed every `time` seconds, the relief pop-up UI_GiveAssistance,
    // ChangeAtlas's context-menu action (every label of its object takes the font, then the component goes) and
    // TilesAssetManager's (each group lists the tiles of its suit held as children, and no other).
    [Fact]
    public void ComponentsScenesPlaceWorkOnTheirScreens()
    {
        Play.Boot();
        Play.Do("click UIGameSign/getSign", "wait 3");
        UI_RainEffect rain = GameObject.Find("UIGongXiHuoDe/Rain").GetComponent<UI_RainEffect>();
        Transform[] coins = Enumerable.Range(0, rain.transform.childCount).Select(i => rain.transform.GetChild(i)).ToArray();
        // All `max` coins exist before the frames run.
        Assert.Equal(rain.max, coins.Length);
        float[] lowest = coins.Select(c => c.localPosition.y).ToArray();
        int[] reborn = new int[coins.Length];
        // 90 frames are enough for every coin to fall past the bottom and be born again.
        for (int frame = 0; frame < 90; frame++)
        {
            float[] before = coins.Select(c => c.localPosition.y).ToArray();
            EngineHost.Step();
            for (int i = 0; i < coins.Length; i++)
            {
                float y = coins[i].localPosition.y;
                // A coin is never above its birth line, half the screen height plus 100.
                Assert.InRange(y, float.MinValue, Screen.height * 0.5f + 100f);
                Assert.InRange(Mathf.Abs(coins[i].localPosition.x), 0f, Screen.width * rain.weight * 0.5f);
                lowest[i] = Mathf.Min(lowest[i], y);
                // A coin higher than on the frame before has been born again at the top.
                reborn[i] += y > before[i] ? 1 : 0;
            }
        }
        Assert.All(lowest, y => Assert.True(y < -Screen.height * 0.5f - 100f));
        Assert.All(reborn, n => Assert.True(n > 0));
        // Rebirth reuses the coins and never adds any.
        Assert.Equal(rain.max, rain.transform.childCount);

        Play.Do("click UIGongXiHuoDe/GongXi/Btn", "click UI_WeChat/Root/Close", "click UILobby/HUD/Btn_Turn");
        // The lamps replay twice in 7 seconds.
        Assert.Equal(2, Regex.Matches(Logged(() => Play.Do("wait 7")), @"\[Animation\] Deng plays").Count);

        UIMgr.Instance().OpenUi("UI_GiveAssistance").GetComponent<UI_GiveAssistance>().Show(1000, 4000);
        Assert.Equal("金币不足 1000\n获得补助", Play.Label("UI_GiveAssistance/Root/Label"));
        Assert.Equal("4000", Play.Label("UI_GiveAssistance/Root/LabelNum"));
        Play.Do("click UI_GiveAssistance/Root/Grid/Close");
        Assert.False(UIMgr.Instance().IsOpened("UI_GiveAssistance"));

        GameObject lobby = GameObject.Find("UILobby");
        Font font = new Font();
        ChangeAtlas change = lobby.AddComponent<ChangeAtlas>();
        change.font = font;
        typeof(ChangeAtlas).GetMethod("Change", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(change, null);
        // Inactive labels are included.
        Assert.All(lobby.GetComponentsInChildren<UILabel>(true), l => Assert.Same(font, l.trueTypeFont));
        Assert.Empty(lobby.GetComponents<ChangeAtlas>());

        GameObject set = new GameObject("Set");
        // Inactive, so Unity calls no Awake on the components before their fields are set.
        set.SetActive(false);
        // "Gone" is not a child of the set, so the rebuild must drop it.
        TilesAssetManager.TilesGroup wan = new TilesAssetManager.TilesGroup { tileAssets = new List<Tile> { new GameObject("Gone").AddComponent<Tile>() } };
        Host.Build.Set(wan, "mtype", TileType.Wan);
        TilesAssetManager asset = set.AddComponent<TilesAssetManager>();
        Host.Build.Set(asset, "tilesGroup", new[] { wan });
        Tile kept = Host.Build.Child<Tile>(set.transform, "Tile");
        Host.Build.Set(kept, "type", TileType.Wan);
        typeof(TilesAssetManager).GetMethod("EditInitAsset", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(asset, null);
        Assert.Equal(new[] { kept }, wan.tileAssets);
    }

    // UI_DownLoadTexture.StartDownLoad with a server on the loopback address: the picture is saved under
    // persistentDataPath and handed to loadingSuccess; a failed fetch shows the saved copy, or calls loadingFail
    // when there is none.
    [Fact]
    public void DownloadSavesAndShowsThePictureOrFallsBack()
    {
        byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
        // Port 0 gets a free port to give HttpListener, which needs a fixed one.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string server = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        HttpListener http = new HttpListener();
        http.Prefixes.Add(server);
        http.Start();
        new Thread(() =>
        {
            while (http.IsListening)
            {
                HttpListenerContext context;
                // Stop makes GetContext throw, which ends the thread.
                try { context = http.GetContext(); } catch (HttpListenerException) { return; }
                // Only /pic.png is served; anything else is a 404 with no body.
                bool found = context.Request.Url.AbsolutePath == "/pic.png";
                context.Response.StatusCode = found ? 200 : 404;
                context.Response.OutputStream.Write(found ? png : new byte[0]);
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
        try
        {
            Play.Boot();
            UITexture shown = new GameObject("Picture").AddComponent<UITexture>();
            UI_DownLoadTexture download = shown.gameObject.AddComponent<UI_DownLoadTexture>();
            Texture2D got = null;
            int failed = 0;
            download.loadingSuccess = t => got = t;
            download.loadingFail = () => failed++;
            Action<string, string> fetch = (file, url) =>
            {
                // Cleared so a texture from the previous fetch cannot pass.
                got = null;
                download.StartDownLoad(file, url, shown);
                // At most 500 rounds of 10 ms and 0.1 s of game time, ending on success or
                // failure. The sleep gives the server thread time to answer.
                for (int i = 0; i < 500 && got == null && failed == 0; i++)
                {
                    Thread.Sleep(10);
                    Play.Do("wait 0.1");
                }
            };

            fetch("pic.png", server + "pic.png");
            Assert.Equal(png, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "pic.png")));
            Assert.Equal(png, got.EncodeToPNG());

            // The same file name with a missing picture falls back to the saved copy, with no
            // failure.
            fetch("pic.png", server + "gone.png");
            Assert.Equal(png, got.EncodeToPNG());
            Assert.Equal(0, failed);

            // No copy was ever saved under this name, so loadingFail runs once.
            fetch("other.png", server + "gone.png");
            Assert.Null(got);
            Assert.Equal(1, failed);
        }
        finally
        {
            http.Stop();
        }
    }
}
