/*
 * Drives the end-of-round result window. ShowResult takes the bet, the local seat, the other
 * seats' icons and the round's actions, then sums point changes, picks the highest-Power win
 * pattern, fills one reused list row per action involving the local seat, sets win or lose visuals
 * and audio, and sends analytics events. Three tweens (big title, small title, info panel) report
 * completion through callbacks registered in OnEnable into CanShot, and ShotSuccess reveals the
 * button row and the loss-side or win-side reward button only once both title and info flags are
 * set. Reward buttons play ads whose success callbacks add gold to GameSave.WinPoint and open the
 * UIGongXiHuoDe popup, calling Clean before ShowItems.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_GameResult : MonoBehaviour
{

    /// <summary>
    /// Per-seat summary built by ShowComputerResult for seats from 1 upward: seat id, pattern text,
    /// summed point change and icon, which PointFanXingTest passes on to the head panels.
    /// </summary>
    [HideInInspector]
    private class WinOrLoseInfo
    {

        public int playerID;
        public string winType = string.Empty;
        public long point;
        public int icon;

        public WinOrLoseInfo()
        {

        }

        public void SetData(int playerID, string winType, long point, int icon)
        {
            this.playerID = playerID;
            this.winType = winType;
            this.point = point;
            this.icon = icon;
        }
    }

    public AudioClip win_audio;
    public AudioClip lose_audio;
    public GameObject fenxiangInfo;
    public GameObject headInfo;
    public GameEvent onClose;

    public GameObject btn_back;
    public GameObject btn_BuKouGold;
    public GameObject btn_JinbBi;
    public GameObject uiEffect;
    public GameObject winBackGround;
    public GameObject loseBackGround;
    public UISprite levelBackGround;
    public UISprite verticalBackGround;
    public UILabel winPoint;
    public UILabel losePoint;
    public UILabel fanXingBig;
    public UILabel fanXingSmall;
    public GameObject computer;
    public List<GameObject> computerHeadInfo = new List<GameObject>();

    /// <summary>
    /// Holds one UISprite per row shown this round. ShowResult clears it and AddInfo fills it, so
    /// the win and lose background methods recolor only the current rows.
    /// </summary>
    private List<UISprite> loseLevel = new List<UISprite>();
    /// <summary>
    /// Set by CalculationMaxFanXing, then passed to ShowWinTitle in the same ShowResult call.
    /// </summary>
    private string str_maxFanXing = string.Empty;
    private bool isBigFanXing;
    private GameObject btn_share;
    private UILabel title;
    private UIScrollView scroll;
    private bool isTitleDone;
    private bool isInfoDone;
    private UIGrid grid;
    private GameObject templateItems;
    /// <summary>
    /// Copied in ShowResult. MoreGold scales it, and ButtonBuKouGold compares the loss against
    /// twice it.
    /// </summary>
    private int bet;
    /// <summary>
    /// The local seat's summed point change from the last ShowResult. It is negative on a loss, so
    /// the reward code uses its absolute value.
    /// </summary>
    private long enoughGold;
    /// <summary>
    /// Reset to true on each enable. ShareSuccess clears it, so at most one share reward is paid
    /// per showing of the window.
    /// </summary>
    private bool isNewGame = true;

    /// <summary>
    /// Sprite names that PlayerWinBackGroundInfo and PlayerLoseBackGroundInfo swap onto the rows
    /// and the vertical bar.
    /// </summary>
    private const string loseLevelBackGround = "hengx2_bule";
    private const string winLevelBackGround = "hengx2";
    private const string loseVerticalBackGround = "shutiaoshibai";
    private const string winVerticalBackGround = "JieSuan_TuoDongTiao";

    /// <summary>
    /// 游戏级别
    /// </summary>
    public static GameLevel Levels = GameLevel.None;

    /// <summary>
    /// 游戏模式
    /// </summary>
    public static GameModel Model = GameModel.None;

    /// <summary>
    /// Resolved lazily by path, so the prefab must keep "Info/Scroll View". If it does not, Find
    /// returns null and the GetComponent call throws.
    /// </summary>
    public UIScrollView Scroll
    {
        get
        {
            if (scroll == null)
            {
                scroll = transform.Find("Info/Scroll View").GetComponent<UIScrollView>();
            }
            return scroll;
        }
    }

    public UIGrid Grid
    {
        get
        {
            if (grid == null)
            {
                grid = transform.Find("Info/Scroll View/Container").GetComponent<UIGrid>();
            }
            return grid;
        }
    }

    /// <summary>
    /// The row prototype. AddInfo clones it under the same parent, and it is kept inactive so it
    /// never shows as a row itself.
    /// </summary>
    public GameObject TemplateItems
    {
        get
        {
            if (templateItems == null)
            {
                templateItems = transform.Find("Info/Scroll View/Container/Item").gameObject;
                templateItems.SetActive(false);
            }
            return templateItems;
        }
    }

    /// <summary>
    /// Replay and back both route to ButtonReplay, so either one closes the window and requests an
    /// interstitial.
    /// </summary>
    private void Start()
    {
        TemplateItems.SetActive(false);
        UIEventListener.Get(transform.Find("Grid/Buttons/ButtonReplay").gameObject).onClick = ButtonReplay;
        UIEventListener.Get(btn_BuKouGold).onClick = ButtonBuKouGold;
        UIEventListener.Get(btn_JinbBi).onClick = ButtonMoreGold;
        UIEventListener.Get(btn_back).onClick = ButtonReplay;
    }

    private void ButtonBuKouGold(GameObject go)
    {
        // Hidden at once, so one result allows only one reward attempt through this button.
        go.SetActive(false);

        //第一次安装后的前几次游戏必定免单
        if (!GameSave.IsFirstInstall)
        {
            GameSave.FreeSingleCount++;
            if(GameSave.FreeSingleCount > 3)
            {
                GameSave.IsFirstInstall = true;
            }
            Debug.Log("第一次安装免单");
            // 免单
            AddEnoughGold();
        }
        else
        {
            // After install, one free grant is allowed once at least a whole day has passed since
            // the stored FreeSingleTime.
            if (isCanFreeSing(GameSave.FreeSingleTime, System.DateTime.Now))
            {
                GameSave.FreeSingleTime = System.DateTime.Now;
                Debug.Log("每天的第一次运行免单");
                AddEnoughGold();
            }
            else
            {
                // Example: a loss of 10000 with WinPoint 60000 gives lossShare 20, wealthShare 2
                // and probability (20-2)/100 = 0.18. A loss within bet*2 adds 0.5, and below
                // 3,000,000 coins the stored SingleAddition is also added.
                float lossShare = Mathf.Abs(enoughGold) / 500f;
                float wealthShare = GameSave.WinPoint / 30000f;
                float probability = (lossShare - wealthShare) / 100f;

                if (Mathf.Abs(enoughGold) <= bet * 2)
                {
                    probability += 0.5f;
                }
                if (GameSave.WinPoint < 3000000)
                {
                    probability += GameSave.SingleAddition;
                }
                // Random.value lies in [0,1], so a probability of 1 or more always grants and a
                // negative one never does.
                if (Random.value <= probability)
                {
                    Debug.Log(probability + "的概率免单正好赶上了");
                    AddEnoughGold();
                    // The bonus resets after a grant and grows by 0.15 after each miss, so for
                    // players under 3,000,000 the chance climbs with consecutive misses.
                    GameSave.SingleAddition = 0;
                }
                else
                {
                    if (GameSave.WinPoint < 3000000)
                    {
                        GameSave.SingleAddition += 0.15f;
                    }
                    // A miss still offers a video, but its reward is MoreGold, the level-scaled
                    // bet, not the size of the loss.
                    AddMoreGold();
                }
            }
        }


        
    }

    /// <summary>
    /// 距离上次时间是否达到了免单条件
    /// </summary>
    /// <returns></returns>
    private bool isCanFreeSing(System.DateTime lastTime, System.DateTime nowTime)
    {
        // Only whole elapsed days count. TimeSpan.Days truncates, so 23 hours returns false, and a
        // later lastTime gives a negative span and false.
        System.TimeSpan ts = nowTime - lastTime;
        if (ts.Days >= 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gold is granted only in VideoSucc, when the ad callback reports success.
    /// </summary>
    private void AddEnoughGold()
    {
        // 播放一次视频增加等量的筹码
        AndroidSDK.Instance.CAll_ShowVideoAd(new AndroidSDKGameEvent<bool>(VideoSucc), 0);
    }

    private void VideoSucc(bool succ)
    {
        if (succ)
        {
            // Abs turns a loss of -5000 into +5000 added back.
            GameSave.WinPoint += System.Math.Abs(enoughGold);
            // WinPoint is raised before ShowItems, because the popup starts its counter at
            // WinPoint minus the shown amount.
            UI_GongXiHuoDe uIScript = UIMgr.Instance().OpenUi("UIGongXiHuoDe").GetComponent<UI_GongXiHuoDe>();
            uIScript.Clean();
            uIScript.ShowItems(string.Empty, System.Math.Abs(enoughGold).ToString(), GameDefine.Gold_ICON[0]);
        }
    }

    private void ButtonMoreGold(GameObject go)
    {
        Debug.Log("更多金币");
        // 播放一次视频
        AndroidSDK.Instance.CAll_ShowVideoAd(new AndroidSDKGameEvent<bool>(VideoMoreGoldSucc), 0);
    }

    private void VideoMoreGoldSucc(bool succ)
    {
        if (succ)
        {
            // MoreGold is evaluated twice. Both calls read the same bet and Levels, so the added
            // amount and the shown amount match.
            GameSave.WinPoint += MoreGold();
            UI_GongXiHuoDe uIScript = UIMgr.Instance().OpenUi("UIGongXiHuoDe").GetComponent<UI_GongXiHuoDe>();
            uIScript.Clean();
            uIScript.ShowItems(string.Empty, MoreGold().ToString(), GameDefine.Gold_ICON[0]);
            // Hidden only after a successful video, so a failed ad leaves the button available for
            // another try.
            btn_JinbBi.SetActive(false);
        }
    }


    private void AddMoreGold()
    {
        // 播放一次视频
        AndroidSDK.Instance.CAll_ShowVideoAd(new AndroidSDKGameEvent<bool>(VideoMoreGold2Succ), 0);
    }

    private void VideoMoreGold2Succ(bool succ)
    {
        if (succ)
        {
            GameSave.WinPoint += MoreGold();
            UI_GongXiHuoDe uIScript = UIMgr.Instance().OpenUi("UIGongXiHuoDe").GetComponent<UI_GongXiHuoDe>();
            uIScript.Clean();
            uIScript.ShowItems(string.Empty, MoreGold().ToString(), GameDefine.Gold_ICON[0]);
        }
    }

    /// <summary>
    /// With bet 100: Low gives 300, Mid 200 and Hgh 100. Any other level, including None, gives 0.
    /// </summary>
    private int MoreGold()
    {
        if (Levels == GameLevel.Low)
        {
            return bet * 3;
        }
        else if (Levels == GameLevel.Mid)
        {
            return bet * 2;
        }
        else if (Levels == GameLevel.Hgh)
        {
            return bet;
        }
        else
        {
            return 0;
        }
    }

    private static AndroidSDKGameEvent<bool> gc;

    /// <summary>
    /// Clears the readiness flags and hides all buttons, so nothing can be clicked until CanShot
    /// sees the tweens finish. Each tween callback registered below clears its own onFinished after
    /// firing, so it runs once per showing.
    /// </summary>
    private void OnEnable()
    {
        isTitleDone = false;
        isInfoDone = false;
        isNewGame = true;
        btn_BuKouGold.SetActive(false);
        btn_JinbBi.SetActive(false);
        transform.Find("Grid/ButtonShare").gameObject.SetActive(false);
        transform.Find("Grid/Buttons").gameObject.SetActive(false);
        transform.Find("Grid").GetComponent<UIGrid>().Reposition();
        btn_share = transform.Find("Grid/ButtonShare/ButtonReplay").gameObject;
        AndroidSDK.Instance.CAll_DestroyBannerAd();
        AndroidSDK.Instance.Rate(new AndroidSDKGameEvent<bool>((a) =>
        {
            Debug.Log("评价成功");
        }),true);
        // 大的动画表现完毕
        transform.Find("TitleBig").GetComponent<TweenScale>().SetOnFinished(delegate
        {
            Debug.Log("大的动画分享");
            isTitleDone = true;
            CanShot();
            transform.Find("TitleBig").GetComponent<TweenScale>().onFinished.Clear();
        });
        // 小的动画表现完毕   
        transform.Find("Info/TitleSmall").GetComponent<TweenScale>().SetOnFinished(delegate
        {
            Debug.Log("小的动画分享");
            isTitleDone = true;
            CanShot();
            transform.Find("Info/TitleSmall").GetComponent<TweenScale>().onFinished.Clear();
        });
        transform.Find("Info").GetComponent<TweenPosition>().SetOnFinished(delegate
        {
            isInfoDone = true;
            CanShot();
            transform.Find("Info").GetComponent<TweenPosition>().onFinished.Clear();
        });



        // 设置分享信息
        headInfo.GetComponent<UISprite>().spriteName = GameDefine.PlAYER_ICON[GameSave.IconID];
        // The share hint stays visible if a day or more has passed since the stored share time, or
        // if fewer than 3 shares have been rewarded. This matches the limit in ShareSuccess.
        System.DateTime nowTime = System.DateTime.Now;
        System.TimeSpan ts = nowTime - GameSave.GetFenXiangTime;
        if (ts.Days >= 1)
        {
            fenxiangInfo.SetActive(true);
        }
        else
        {
            if (GameSave.FenXiangCount < 3)
            {
                fenxiangInfo.SetActive(true);
            }
            else
            {
                fenxiangInfo.SetActive(false);
            }
        }
    }

    private void OnDisable()
    {
        // Audio is stopped only while sound effects are enabled.
        if (GetComponent<AudioSource>().isPlaying && GameSetting.Instance.SoundEffect)
        {
            GetComponent<AudioSource>().Stop();
        }
    }

    /// <summary>
    /// Recolors every row collected in loseLevel plus the vertical bar, so it must run after
    /// AddInfo has filled loseLevel.
    /// </summary>
    private void PlayerWinBackGroundInfo()
    {
        for (int i = 0; i < loseLevel.Count; i++)
        {
            loseLevel[i].spriteName = winLevelBackGround;
        }
        verticalBackGround.spriteName = winVerticalBackGround;
    }

    private void ShowWinLabel(long point)
    {
        winBackGround.SetActive(true);
        loseBackGround.SetActive(false);
        // The win text gets an explicit plus sign. The lose label relies on the negative number's
        // own minus sign.
        winPoint.text = "+" + point;

        if (GameSetting.Instance.SoundEffect)
        {
            GetComponent<AudioSource>().clip = win_audio;
            GetComponent<AudioSource>().Play();
        }
    }

    private void PlayerLoseBackGroundInfo()
    {
        for (int i = 0; i < loseLevel.Count; i++)
        {
            loseLevel[i].spriteName = loseLevelBackGround;
        }
        verticalBackGround.spriteName = loseVerticalBackGround;
    }

    private void ShowLoseLabel(long point)
    {
        loseBackGround.SetActive(true);
        winBackGround.SetActive(false);
        losePoint.text = point.ToString();

        if (GameSetting.Instance.SoundEffect)
        {
            GetComponent<AudioSource>().clip = lose_audio;
            GetComponent<AudioSource>().Play();
        }
    }

    private void ShowEffectFanXing(string str)
    {
        fanXingSmall.gameObject.SetActive(false);
        transform.Find("TitleBig").GetComponent<UILabel>().text = str;
        uiEffect.SetActive(true);
    }

    private void ShowOrdinary(string str)
    {
        fanXingSmall.gameObject.SetActive(true);
        uiEffect.SetActive(false);
        fanXingSmall.text = str;
    }

    /// <summary>
    /// Each tween callback calls this. Scrollbars refresh on every call, but ShotSuccess runs only
    /// while both flags are true, so the order in which the tweens finish does not matter.
    /// </summary>
    private void CanShot()
    {
        Scroll.UpdateScrollbars(true);
        if (isTitleDone && isInfoDone)
        {
            ShotSuccess();
            Debug.Log("开始截屏");
        }
    }

    /// <summary>
    /// onClose runs before the window deactivates. The interstitial callback pays 20000 on success
    /// whether or not the window is still shown.
    /// </summary>
    private void ButtonReplay(GameObject go)
    {
        if (onClose != null)
        {
            onClose();
        }
        AndroidSDK.Instance.CAll_ShowInterstitialAd(new AndroidSDKGameEvent<bool>(InterstitialSucc));
        gameObject.SetActive(false);
    }

    private void InterstitialSucc(bool succ)
    {
        if (succ)
        {
            GameSave.WinPoint += 20000;
            UI_GongXiHuoDe uIScript = UIMgr.Instance().OpenUi("UIGongXiHuoDe").GetComponent<UI_GongXiHuoDe>();
            uIScript.Clean();
            uIScript.ShowItems(string.Empty, "20000", GameDefine.Gold_ICON[0]);
        }
    }

    public void ButtonShare(GameObject go)
    {
        GameSave.NeedPay = 0;
    }

    [ContextMenu("ShareSuccess")]
    private void ShareSuccess()
    {
        // A day or more after the stored share time starts a new period: the time becomes now and
        // the count returns to 0.
        System.DateTime nowTime = System.DateTime.Now;
        System.TimeSpan ts = nowTime - GameSave.GetFenXiangTime;
        if (ts.Days >= 1)
        {
            GameSave.GetFenXiangTime = nowTime;
            GameSave.FenXiangCount = 0;
        }
        // Example: with a count of 2, one more 2000-coin reward is paid, the count becomes 3, and
        // the hint hides.
        if (isNewGame)
        {
            isNewGame = false;
            if (GameSave.FenXiangCount < 3)
            {
                GameSave.WinPoint += 2000;
                UI_GongXiHuoDe uIScript = UIMgr.Instance().OpenUi("UIGongXiHuoDe").GetComponent<UI_GongXiHuoDe>();
                uIScript.Clean();
                uIScript.ShowItems(string.Empty, "2000", GameDefine.Gold_ICON[0]);
                GameSave.FenXiangCount++;
                fenxiangInfo.SetActive(false);
            }
        }
    }

    private void ShareFaile()
    {

    }

    /// <summary>
    /// Shows the button row and then one reward button: btn_BuKouGold when the lose background is
    /// active, otherwise btn_JinbBi when the win background is active.
    /// </summary>
    private void ShotSuccess()
    {
        transform.Find("Grid/ButtonShare").gameObject.SetActive(false);
        transform.Find("Grid/Buttons").gameObject.SetActive(true);
        transform.Find("Grid").GetComponent<UIGrid>().Reposition();
        transform.Find("Grid/Buttons").GetComponent<TweenScale>().ResetToBeginning();
        transform.Find("Grid/Buttons").GetComponent<TweenScale>().PlayForward();

        if (loseBackGround.activeInHierarchy)
        {
            btn_BuKouGold.SetActive(true);
        }
        else if (winBackGround.activeInHierarchy)
        {
            btn_JinbBi.SetActive(true);
        }
    }


    private void CloseComputerResult()
    {
        computer.SetActive(false);
    }

    private void ComputerTweenPosition()
    {
        // The true argument includes inactive children, so tweens under hidden objects restart as
        // well.
        TweenPosition[] tweens = computer.transform.GetComponentsInChildren<TweenPosition>(true);
        foreach (var item in tweens)
        {
            item.ResetToBeginning();
            item.PlayForward();
        }
    }

    /// <summary>
    /// Summarizes seats 1 to MAX_PLAYER-1 and reads computerIconsList in that order, so the list
    /// needs at least MAX_PLAYER-1 entries. Each seat's points are summed over all actions. Its
    /// pattern is the highest Power among hu actions that name it, and ties keep the first one
    /// found.
    /// </summary>
    private void ShowComputerResult(int[] computerIconsList, List<IPlayerGameAction> actions)
    {
        List<WinOrLoseInfo> winOrLoseInfo = new List<WinOrLoseInfo>();
        int index = 0;
        for (int i = 1; i < GameDefine.MAX_PLAYER; i++)
        {
            long point = 0;
            TilesPowerCalculation maxPower = null;
            for (int j = 0; j < actions.Count; j++)
            {
                Dictionary<int, long> pointChange = actions[j].GetPointChange();

                if (pointChange.ContainsKey(i))
                {
                    point += pointChange[i];
                    if (actions[j] is PlayerGameAction_Hu)
                    {
                        PlayerGameAction_Hu playerGameAction_Hu = (PlayerGameAction_Hu)actions[j];
                        if (playerGameAction_Hu.TilesPowers.ContainsKey(i))
                        {
                            if (maxPower == null)
                            {
                                maxPower = playerGameAction_Hu.TilesPowers[i];
                            }
                            else if (maxPower.Power < playerGameAction_Hu.TilesPowers[i].Power)
                            {
                                maxPower = playerGameAction_Hu.TilesPowers[i];
                            }
                        }
                    }
                }
            }

            // With no hu pattern for the seat, the text falls back to "游戏结束".
            string winType = string.Empty; ;
            if (maxPower != null)
            {
                winType = maxPower.Special_Title_String + maxPower.Win_Type_String;
            }
            else
            {
                winType = "游戏结束";
            }
            WinOrLoseInfo woi = new WinOrLoseInfo();
            int icon = computerIconsList[index++];
            woi.SetData(i, winType, point, icon);
            winOrLoseInfo.Add(woi);
        }
        PointFanXingTest(winOrLoseInfo);
    }

    /// <summary>
    /// Row i goes to computerHeadInfo[i], so that list needs at least as many entries as
    /// winOrLoseInfo.
    /// </summary>
    private void PointFanXingTest(List<WinOrLoseInfo> winOrLoseInfo)
    {
        for (int i = 0; i < winOrLoseInfo.Count; i++)
        {
            computerHeadInfo[i].GetComponent<UI_ComputerResultInfo>().ShowComputerInfo(winOrLoseInfo[i].winType, winOrLoseInfo[i].point, winOrLoseInfo[i].icon);
        }
        computer.SetActive(true);
        ComputerTweenPosition();
    }

    /// <summary>
    /// Sets str_maxFanXing and isBigFanXing for the local seat. Any hu action counts as a hu round,
    /// even one not naming playerID; with none, the text is "流局". Otherwise the text comes from the
    /// strictly highest Power above 0, or is "游戏结束" if there is none. Power 2 gives the ordinary
    /// title, and 3 or more gives the big effect.
    /// </summary>
    private void CalculationMaxFanXing(int playerID, List<IPlayerGameAction> actions)
    {
        bool isYouGangOrHuPai = false;
        int maxPower = 0;
        str_maxFanXing = string.Empty;
        for (int j = 0; j < actions.Count; j++)
        {
            if (actions[j] is PlayerGameAction_Hu)
            {
                isYouGangOrHuPai = true;
                PlayerGameAction_Hu playerGameAction_Hu = (PlayerGameAction_Hu)actions[j];
                if (playerGameAction_Hu.TilesPowers.ContainsKey(playerID))
                {
                    int power = playerGameAction_Hu.TilesPowers[playerID].Power;
                    if (maxPower < power)
                    {
                        maxPower = power;
                        str_maxFanXing = playerGameAction_Hu.TilesPowers[playerID].Special_Title_String + playerGameAction_Hu.TilesPowers[playerID].Win_Type_String;
                    }
                }
            }
        }
        Debug.Log("现在的番型是:" + str_maxFanXing);
        if (!isYouGangOrHuPai)
        {
            str_maxFanXing = "流局";
            isBigFanXing = false;
        }
        else
        {
            if (str_maxFanXing == string.Empty)
            {
                str_maxFanXing = "游戏结束";
            }
            if (maxPower >= 3)
            {
                isBigFanXing = true;
            }
            else
            {
                isBigFanXing = false;
            }
        }
    }

    /// <summary>
    /// Order matters here. CalculationMaxFanXing runs first because isBigFanXing decides whether
    /// the other seats' panel is built. loseLevel is cleared before AddInfo refills it, and the
    /// tweens are reset before the rows are rebuilt and played only after the labels are set.
    /// </summary>
    public void ShowResult(int bet, int playerID, int[] computerIcons, List<IPlayerGameAction> actions, bool win)
    {
        this.bet = bet;
        loseLevel.Clear();
        CalculationMaxFanXing(playerID, actions);
        if (!isBigFanXing)
        {
            ShowComputerResult(computerIcons, actions);
            fanXingBig.gameObject.SetActive(false);
        }
        else
        {
            fanXingBig.gameObject.SetActive(true);
        }
        Scroll.ResetPosition();
        transform.Find("TitleBig").GetComponent<TweenScale>().ResetToBeginning();
        transform.Find("Info/TitleSmall").GetComponent<TweenScale>().ResetToBeginning();
        transform.Find("Info").GetComponent<TweenPosition>().ResetToBeginning();
        // Rows left from a previous round are hidden, and AddInfo reactivates only as many as this
        // round needs.
        for (int i = 0; i < items.Count; i++)
        {
            items[i].SetActive(false);
        }
        Scroll.ResetPosition();
        TilesPowerCalculation maxPower = null;
        int winTime = 0;
        long point = 0;
        int size = 0;
        for (int i = 0; i < actions.Count; i++)
        {
            Dictionary<int, long> pointChange = actions[i].GetPointChange();
            if (pointChange.ContainsKey(playerID))
            {
                point += pointChange[playerID];

                // Only actions whose point change names playerID get a row, and size becomes that
                // row's index.
                AddInfo(size, playerID, actions[i]);
                size++;

                if (pointChange[playerID] > 0)
                {
                    if (actions[i] is PlayerGameAction_Hu)
                    {
                        PlayerGameAction_Hu playerGameAction_Hu = (PlayerGameAction_Hu)actions[i];
                        if (playerGameAction_Hu.TilesPowers.ContainsKey(playerID))
                        {
                            // Counts hu actions that paid the player and carry a power entry for
                            // them. The best pattern among these is tracked only for logging.
                            winTime++;
                            if (maxPower == null)
                            {
                                maxPower = playerGameAction_Hu.TilesPowers[playerID];
                            }
                            else if (maxPower.Power < playerGameAction_Hu.TilesPowers[playerID].Power)
                            {
                                maxPower = playerGameAction_Hu.TilesPowers[playerID];
                            }
                            Debug.Log(maxPower.Special_Title_String + maxPower.Win_Type_String);
                        }
                    }
                }
            }

        }
        transform.Find("Info/LabelWinTime").GetComponent<UILabel>().text = "胡 " + winTime + " 次";
        Debug.Log("收益多少" + point);
        enoughGold = point;
        ShowWinTitle(str_maxFanXing);

        // A zero result uses the win visuals, although SendStringEvent labels it "平".
        if (point >= 0)
        {
            PlayerWinBackGroundInfo();
            ShowWinLabel(point);
        }
        else
        {
            PlayerLoseBackGroundInfo();
            ShowLoseLabel(point);
        }
        transform.Find("TitleBig").GetComponent<TweenScale>().PlayForward();
        transform.Find("Info/TitleSmall").GetComponent<TweenScale>().PlayForward();
        transform.Find("Info").GetComponent<TweenPosition>().PlayForward();
        Grid.Reposition();
        Scroll.ResetPosition();
        Scroll.UpdateScrollbars(true);
        SendStringEvent(point);
        SendNumberEvent(point);
    }

    private void ShowWinTitle(string str)
    {
        // For a big pattern, the effect title replaces the other seats' panel. Otherwise the small
        // label shows, and the panel is shown and animated.
        if (isBigFanXing)
        {
            if (!str.Equals("游戏结束"))
            {
                ShowEffectFanXing(str);
                CloseComputerResult();
            }
            else
            {
                ShowOrdinary(str);
                computer.SetActive(true);
                ComputerTweenPosition();
            }
        }
        else
        {
            ShowOrdinary(str);
            computer.SetActive(true);
            ComputerTweenPosition();
        }
    }

    /// <summary>
    /// Pool of row clones reused across rounds and indexed by AddInfo's index argument.
    /// </summary>
    List<GameObject> items = new List<GameObject>();

    private void AddInfo(int index, int playerID, IPlayerGameAction info)
    {
        GameObject item;
        // An existing row is reused when the pool already reaches this index; otherwise a new
        // clone is added.
        if (items.Count > index)
        {
            item = items[index];
        }
        else
        {
            GameObject parent = TemplateItems.transform.parent.gameObject;
            item = Instantiate(TemplateItems, parent.transform);
            items.Add(item);
        }
        loseLevel.Add(item.GetComponentInChildren<UISprite>());
        item.SetActive(true);
        Dictionary<int, long> changes = info.GetPointChange();
        // A positive change labels the row "本家" with a plus sign. Otherwise the row names the seat
        // that gained.
        if (changes[playerID] > 0)
        {
            item.transform.Find("LabelPlayer").GetComponent<UILabel>().text = "本家";
            item.transform.Find("LabelPoint").GetComponent<UILabel>().text = "+" + changes[playerID];
        }
        else
        {
            int other = -1;
            int count = 0;
            // Counts seats other than playerID with a positive change; other keeps the last one
            // found.
            foreach (var seat in changes.Keys)
            {
                if (seat != playerID)
                {
                    if (changes[seat] > 0)
                    {
                        other = seat;
                        count++;
                    }
                }
            }
            // Several gainers give "多家" for the three settlement action types and "一炮多响" for any
            // other action.
            if (count > 1)
            {
                if (info is PlayerGameAction_ChaHuaZhu || info is PlayerGameAction_ChaDaJiao || info is PlayerGameAction_TuiShui)
                {
                    item.transform.Find("LabelPlayer").GetComponent<UILabel>().text = "多家";
                }
                else
                {
                    item.transform.Find("LabelPlayer").GetComponent<UILabel>().text = "一炮多响";
                }
            }
            else
            {
                // The cases treat the seats as a ring of four. For example, playerID 3 with gainer
                // 0 gives -3, handled like +1. A difference that matches no case sets no text, so
                // a reused row keeps its previous label.
                switch (other - playerID)
                {
                    case 1:
                        item.transform.Find("LabelPlayer").GetComponent<UILabel>().text = "下家";
                        break;
                    case -3:
                        item.transform.Find("LabelPlayer").GetComponent<UILabel>().text = "下家";
                        break;
                    case 2:
                        item.transform.Find("LabelPlayer").GetComponent<UILabel>().text = "对家";
                        break;
                    case -2:
                        item.transform.Find("LabelPlayer").GetComponent<UILabel>().text = "对家";
                        break;
                    case 3:
                        item.transform.Find("LabelPlayer").GetComponent<UILabel>().text = "上家";
                        break;
                    case -1:
                        item.transform.Find("LabelPlayer").GetComponent<UILabel>().text = "上家";
                        break;
                }
            }
            // Concatenating with a string prints the number with its own minus sign.
            item.transform.Find("LabelPoint").GetComponent<UILabel>().text = string.Empty + changes[playerID];
        }
        string str = info.ToString(playerID);
        if (info is PlayerGameAction_Hu)
        {
            PlayerGameAction_Hu huAction = (PlayerGameAction_Hu)info;
            // For the player's own hu, appends the pattern text, its Power and "番".
            if (huAction.TilesPowers.ContainsKey(playerID))
            {
                str += " " + huAction.TilesPowers[playerID].Special_Title_String + huAction.TilesPowers[playerID].Win_Type_String + " " +
                    huAction.TilesPowers[playerID].Power + "番";
            }
        }
        item.transform.Find("LabelAction").GetComponent<UILabel>().text = str;
        Debug.Log("创造一个信息" + str);
    }

    /// <summary>
    /// The level key defaults to "初级场" when Levels matches none of the cases, and the value is 赢, 平
    /// or 输 for a positive, zero or negative result. The same dictionary goes to a model-specific
    /// event (none for other models) and always to "TotalResult".
    /// </summary>
    private void SendStringEvent(long point)
    {
        Dictionary<string, string> eventDic = new Dictionary<string, string>();
        string levelString = "初级场";
        switch (Levels)
        {
            case GameLevel.Low:
                levelString = "初级场";
                break;
            case GameLevel.Mid:
                levelString = "中级场";
                break;
            case GameLevel.Hgh:
                levelString = "高级场";
                break;
        }
        string pointString = "输";
        if (point > 0)
        {
            pointString = "赢";
        }
        else if (point == 0)
        {
            pointString = "平";
        }
        eventDic.Add(levelString, pointString);
        switch (Model)
        {
            case GameModel.XueLiu:
                Umeng.Analytics.Event("XueLiu", eventDic);
                break;
            case GameModel.XueZhan:
                Umeng.Analytics.Event("XueZhan", eventDic);
                break;
            case GameModel.XueLiuChange3:
                Umeng.Analytics.Event("XueLiuSZ", eventDic);
                break;
            case GameModel.XueZhanChange3:
                Umeng.Analytics.Event("XueZhanSZ", eventDic);
                break;
        }

        Umeng.Analytics.Event("TotalResult", eventDic);
    }

    /// <summary>
    /// Builds the event name by concatenation. For example, XueZhan with a loss at Mid gives
    /// "XZLossAgeMid". A zero result adds no Win or Loss part and leaves the value empty, and an
    /// unmatched level leaves the key empty.
    /// </summary>
    private void SendNumberEvent(long point)
    {
        Dictionary<string, string> eventDic = new Dictionary<string, string>();
        string levelString = string.Empty;
        string pointString = string.Empty;
        string eventName = string.Empty;
        switch (Model)
        {
            case GameModel.XueLiu:
                eventName += "XL";
                break;
            case GameModel.XueZhan:
                eventName += "XZ";
                break;
            case GameModel.XueLiuChange3:
                eventName += "XLSZ";
                break;
            case GameModel.XueZhanChange3:
                eventName += "XZSZ";
                break;
        }
        if (point > 0)
        {
            eventName += "Win";
            pointString = "赢";
        }
        else if (point < 0)
        {
            eventName += "Loss";
            pointString = "输";
        }

        switch (Levels)
        {
            case GameLevel.Low:
                eventName += "AgeLow";
                levelString = "初级场";
                break;
            case GameLevel.Mid:
                eventName += "AgeMid";
                levelString = "中级场";
                break;
            case GameLevel.Hgh:
                eventName += "AgeHgh";
                levelString = "高级场";
                break;
        }

        eventDic.Add(levelString, pointString);
        Umeng.Analytics.Event(eventName, eventDic);
    }

}
