/*
 * Runs the in-game table screen. Per-seat widgets and status sprites are found by child path on
 * first use and cached. OnEnable resets panels, tweens, seat markers and the tile counter each
 * time the screen is shown, and OnEnable/OnDisable also show and hide a separate scene object. The
 * free-gold button works as a small state machine: OpenBtn prices the reward from the bet and
 * level, and a successful rewarded video credits GameSave.WinPoint and starts a per-second
 * cooldown driven from Update. When the cooldown ends, the claim button comes back. Exit clicks go
 * to the IGameBtnClick set through SetGameStated, so it must be set first.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIGame : UIBase
{
    public bool isCanOpenbulbRoot;
    public GameObject scene;
    public UIButton btn_Exit;
    public UIButton btn_Menu;
    public UISprite btn_Setting;
    public UIButton btn_StartGame;
    public UIButton btn_ChooseTiles;
    public GameObject btn_FreeGold;
    public UILabel freeGoldTime;
    public GameObject freeGoldSign;
    public GameObject btn_TuiJianGame;
    public GameObject freeGoldGameObject;
    /// <summary>
    /// Gold credited by VideoSucc, priced by OpenBtn from the bet and the GameLevel.
    /// </summary>
    int freeGoldAmount;
    /// <summary>
    /// True during the cooldown after a reward. While set, OnFreeGold ignores clicks and Update
    /// drives CountDown.
    /// </summary>
    bool isCountingDown;
    /// <summary>
    /// Frame time collected toward the next one-second tick.
    /// </summary>
    float secondTimer;
    /// <summary>
    /// Seconds left in the cooldown. It is reset to GameDefine.VIDEO_COUNTDOWN after each reward.
    /// </summary>
    int myVideoCountDown;

    private UI_Player[] players;
    /// <summary>
    /// Built on first access from the children Player/Player0 up to Player/Player(MAX_PLAYER-1), so
    /// the array index is the seat number. If a child is missing, Transform.Find returns null and
    /// GetComponent throws.
    /// </summary>
    public UI_Player[] UI_Players
    {
        get
        {
            if (players == null)
            {
                players = new UI_Player[GameDefine.MAX_PLAYER];
                for (int i = 0; i < GameDefine.MAX_PLAYER; i++)
                {
                    players[i] = transform.Find("Player/Player" + i.ToString()).GetComponent<UI_Player>();
                }
            }
            return players;
        }
    }


    public GameObject tingTile;
    private UI_EffectRoot effectRoot;
    private UISprite[] uIDaJiao;
    private UISprite[] uIHuaZhu;
    private UISprite[] uITuiShui;

    /// <summary>
    /// GetComponentInChildren skips inactive children. If nothing is found, the cache stays null
    /// and the search runs again on the next access.
    /// </summary>
    public UI_EffectRoot Effect
    {
        get {
            if (effectRoot == null)
            {
                effectRoot = GetComponentInChildren<UI_EffectRoot>();
            }
            return effectRoot;
        }
    }
    /// <summary>
    /// Same lazy per-seat lookup as UI_Players, here for the uIDaJiao sprite under each seat.
    /// UITuiShui and UIHuaZhu below follow the same pattern.
    /// </summary>
    public UISprite[] UIDaJiao
    {
        get
        {
            if (uIDaJiao == null)
            {
                uIDaJiao = new UISprite[GameDefine.MAX_PLAYER];
                for (int i = 0; i < GameDefine.MAX_PLAYER; i++)
                {
                    uIDaJiao[i] = transform.Find("Player/Player" + i.ToString() + "/uIDaJiao").GetComponent<UISprite>();
                }
            }
            return uIDaJiao;
        }
    }
   
    public UISprite[] UITuiShui
    {
        get
        {
            if (uITuiShui == null)
            {
                uITuiShui = new UISprite[GameDefine.MAX_PLAYER];
                for (int i = 0; i < GameDefine.MAX_PLAYER; i++)
                {
                    uITuiShui[i] = transform.Find("Player/Player" + i.ToString() + "/uITuiShui").GetComponent<UISprite>();
                }
            }
            return uITuiShui;
        }
    }
    public UISprite[] UIHuaZhu
    {
        get
        {
            if (uIHuaZhu == null)
            {
                uIHuaZhu = new UISprite[GameDefine.MAX_PLAYER];
                for (int i = 0; i < GameDefine.MAX_PLAYER; i++)
                {
                    uIHuaZhu[i] = transform.Find("Player/Player" + i.ToString() + "/uIHuaZhu").GetComponent<UISprite>();
                }
            }
            return uIHuaZhu;
        }
    }
    public GameObject ButtonPanel;
 
    /// <summary>
    /// Opens the result panel through UIMgr, gives it the close callback and the round data, and
    /// hides the hint tile.
    /// </summary>
    internal void ShowResult(GameEvent close, int lessPoint,int playerID, List<IPlayerGameAction> actions, int[] computerIcons,bool win)
    {
        Debug.Log("我是显示结果的操作");
        UI_GameResult result = UIMgr.Instance().OpenUi("UI_GameResult").GetComponent<UI_GameResult>();

 
        result.gameObject.SetActive(true);
        result.onClose = close;

        result.ShowResult(lessPoint, playerID, computerIcons, actions,win);
        tingTile.SetActive(false);
    }

    /// <summary>
    /// Exactly one seat flashes when nextPlayer is in 0..MAX_PLAYER-1. Any other value turns the
    /// flash off on every seat.
    /// </summary>
    internal void ChangePlayerRight(int nextPlayer)
    {
        for (int i = 0; i < GameDefine.MAX_PLAYER; i++)
        {
            if (i == nextPlayer)
            {
                UI_Players[i].Flash(true);
            }
            else
            {
                UI_Players[i].Flash(false);
            }
        }
    }

    public UIButton btn_chi;
    public UIButton btn_peng;
    public UIButton btn_gang;
    public UIButton btn_hu;
    public UIButton btn_cancl;
    public UIButton btn_wan;
    public UIButton btn_bing;
    public UIButton btn_tiao;

    TweenAlpha buttonOtherTween;
    TweenAlpha padTween;

    private void OnEnable()
    {
        SoundManager.Instance.SetMusic_Game();
        Debug.Log("激活游戏场景");
        // The scene is looked up by name only when it was not assigned in the inspector. The
        // reference is kept so that OnDisable can hide it again.
        if (scene == null)
        {
            scene = GameObject.Find("Game");
        }
        scene.SetActive(true);
        ButtonPanel.SetActive(false);
        chooseBlank.SetActive(false);
        PlayerList.SetActive(false);
        tingTile.SetActive(false);

        transform.gameObject.transform.Find("Btn_ChooseTiles").gameObject.SetActive(false);

        labelTileCount.text = "00";

        // A tween with progress above zero was left open on an earlier visit, so it is rewound and
        // the side pad starts closed. Both tweens are fetched in Awake, which runs before this
        // method.
        if (buttonOtherTween.tweenFactor > 0)
        {
            buttonOtherTween.ResetToBeginning();
        }

        if (padTween.tweenFactor > 0)
        {
            padTween.ResetToBeginning();
        }
        // Hiding every seat marker also triggers the lazy lookups the first time the screen is
        // enabled.
        for (int i = 0; i < GameDefine.MAX_PLAYER; i++)
        {
            UIDaJiao[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < GameDefine.MAX_PLAYER; i++)
        {
            UITuiShui[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < GameDefine.MAX_PLAYER; i++)
        {
            UIHuaZhu[i].gameObject.SetActive(false);
        }
        // The free-gold and recommend buttons stay hidden until OpenBtn is called.
        CloseBtn();
      
    }
    void OnDisable()
    {
        Debug.Log("游戏结束------------");
        if (scene != null)
            scene.SetActive(false);
        else
            Debug.Log("场景没有指定");
    }

    public GameObject chooseBlank;


    void Awake()
    {
        // Click handlers are wired once per object lifetime here, not on each enable.
        UIEventListener.Get(btn_Exit.gameObject).onClick = OnExitClick;

        UIEventListener.Get(btn_Setting.gameObject).onClick = OnSettingClick;

        UIEventListener.Get(btn_FreeGold).onClick = OnFreeGold;

        UIEventListener.Get(btn_TuiJianGame).onClick = OnRecommend;

        buttonOtherTween = transform.Find("Common/ContainerOther/Btn_Other").GetComponent<TweenAlpha>();


        padTween = transform.Find("Common/ContainerOther/Pad").GetComponent<TweenAlpha>();

        // The Btn_Other button plays both tweens forward to bring the pad in. The pad's Btn_Back
        // plays them in reverse to close it.
        UIEventListener.Get(transform.Find("Common/ContainerOther/Btn_Other/Button").gameObject).onClick = (obj) =>
        {
            buttonOtherTween.PlayForward();
            padTween.PlayForward();
        };
        UIEventListener.Get(transform.Find("Common/ContainerOther/Pad/Btn_Back").gameObject).onClick = (obj) =>
        {
            buttonOtherTween.PlayReverse();
            padTween.PlayReverse();
        };


        OtherCode_1 otherCode_1 = new OtherCode_1(10);
        OtherCode_5 otherCode_5 = new OtherCode_5(15);



        otherCode_1.Init();
        otherCode_5.Init();


        otherCode_1.Test1();
        otherCode_1.Test2();
        otherCode_1.Test3();
        otherCode_5.Test3();
        otherCode_5.Test2();
        otherCode_5.Test1();

        otherCode_1 = null;
        otherCode_5 = null;


    }

    void Start()
    {
        // Sets the first cooldown length. VideoSucc resets it again before each cooldown starts.
        myVideoCountDown = GameDefine.VIDEO_COUNTDOWN;
       
    }

    void OnRecommend(GameObject go)
    {
        Debug.Log("推荐游戏");

    }

    void OpenTuiJianYouXiBtn()
    {

    }



    /// <summary>
    /// The reward shrinks as the level rises: Low pays 3x the bet, Mid 2x and Hgh 1x, so a bet of
    /// 100 at Low gives 300. If the level matches none of the three, the previous amount is kept.
    /// </summary>
    public void OpenBtn(int bet)
    {
        if (UI_GameResult.Levels == GameLevel.Low)
        {
            freeGoldAmount = bet * 3;
        }
        else if (UI_GameResult.Levels == GameLevel.Mid)
        {
            freeGoldAmount = bet * 2;
        }
        else if (UI_GameResult.Levels == GameLevel.Hgh)
        {
            freeGoldAmount = bet;
        }

        btn_FreeGold.SetActive(true);

        freeGoldSign.gameObject.SetActive(true);

        freeGoldTime.gameObject.SetActive(false);

        freeGoldGameObject.SetActive(true);
        // Clearing the flag cancels any cooldown still running, so the button can be claimed at
        // once.
        isCountingDown = false;
     
    }

    public void CloseBtn()
    {
        btn_FreeGold.SetActive(false);

        btn_TuiJianGame.SetActive(false);
        
       
    }

    void OnFreeGold(GameObject go)
    {

        // During the cooldown the click is ignored. Otherwise the video result arrives later
        // through VideoSucc.
        if (isCountingDown)
        {
            Debug.Log("正在计时不显示");
            return;
        }
        AndroidSDK.Instance.CAll_ShowVideoAd(VideoSucc, 0);

    }

    /// <summary>
    /// A false result changes nothing. On success the gold is added to GameSave.WinPoint and a
    /// reward popup is shown. The cooldown then restarts, the claim sign is swapped for the timer
    /// label, and seat 0's points display is refreshed.
    /// </summary>
    void VideoSucc(bool success)
    {
        if (success)
        {
            GameSave.WinPoint += freeGoldAmount;
            UI_GongXiHuoDe gongxi = UIMgr.Instance().OpenUi("UIGongXiHuoDe").GetComponent<UI_GongXiHuoDe>();
            gongxi.Clean();
            gongxi.ShowItems(string.Empty, freeGoldAmount.ToString(), GameDefine.Gold_ICON[0]);
            myVideoCountDown = GameDefine.VIDEO_COUNTDOWN;
            secondTimer = 0f;
            isCountingDown = true;
            freeGoldSign.gameObject.SetActive(false);
            freeGoldGameObject.SetActive(false);
            // The timer label keeps its old text until CountDown's first one-second tick writes
            // VIDEO_COUNTDOWN - 1.
            freeGoldTime.gameObject.SetActive(true);
            UI_Players[0].SetWinPoint(GameSave.WinPoint);
        }
    }
   

    IGameBtnClick game;

    /// <summary>
    /// OnExitClick calls into game, so this must be set before the exit button can be clicked.
    /// </summary>
    public void SetGameStated(IGameBtnClick sg)
    {
        this.game = sg;
    }

    public void SetGameName(string name, string nameBei)
    {
        transform.Find("Common/Left/Label").GetComponent<UILabel>().text = name;
        transform.Find("Common/Left/LabelBei").GetComponent<UILabel>().text = "底分:" + nameBei;
    }



    public void OnExitClick(GameObject go)
    {
        game.GoBlackLobby();
    }


    private void OnSettingClick(GameObject go)
    {
        UIMgr.Instance().OpenUi("UIGameSetting");
    }

    public UILabel labelTime;
    public UILabel labelTileCount;
    public GameObject PlayerList;

    public void SetTileCount(int count)
    {
        labelTileCount.text = count.ToString();
    }
    void Update()
    {
        // The clock label is rewritten every frame in the device's short time format.
        labelTime.text = System.DateTime.Now.ToShortTimeString();

        if (Input.GetKeyDown(KeyCode.Home))
        {
            PlayerPrefs.DeleteAll();
        }

        // The cooldown advances only while a reward's cooldown is active.
        if (isCountingDown)
        {
            CountDown();
        }
    }


    /// <summary>
    /// Ticks once per collected second. The timer is reset to zero rather than reduced by one, so
    /// the fraction past the second is dropped and long frames stretch the cooldown slightly. When
    /// the count reaches 0, the claim sign and button return and the timer label hides, so the last
    /// value shown is 00:01.
    /// </summary>
    private void CountDown()
    {
        secondTimer += Time.deltaTime;
        if (secondTimer >= 1f)
        {
            secondTimer = 0f;
            myVideoCountDown--;
            if (myVideoCountDown <= 0)
            {
                isCountingDown = false;
                freeGoldSign.gameObject.SetActive(true);
                freeGoldGameObject.SetActive(true);
                freeGoldTime.gameObject.SetActive(false);
            }
            else
            {
                ShowTime(myVideoCountDown);
            }
        }
    }

    /// <summary>
    /// Formats the time as mm:ss with zero padding. For example, 125 seconds gives minute 2 and
    /// second 5, shown as 02:05. At 100 minutes or more, three minute digits are shown.
    /// </summary>
    private void ShowTime(int seconds)
    {
        int minute = seconds / 60;
        int second = seconds % 60;
        string minuteStr = minute >= 10 ? minute.ToString() : "0" + minute;
        string secondStr = second >= 10 ? second.ToString() : "0" + second;

        freeGoldTime.text = minuteStr + ":" + secondStr;
    }

    #region 测试
    /// <summary>
    /// Passes the new round on to every seat widget.
    /// </summary>
    public void NewRound()
    {
        for (int i = 0; i < GameDefine.MAX_PLAYER; i++)
        {
            UI_Players[i].NewRound();
        }

    }

    /// <summary>
    /// The start button is hidden first. onFinish may be null and is called only when it is set.
    /// </summary>
    public void ShowEffectKaiJu(System.Action onFinish)
    {
        btn_StartGame.gameObject.SetActive(false);
        GameObject effect = UIMgr.Instance().OpenUi("UI_Effect_kaiju");
        effect.GetComponent<EffectTimeTrigger>().Play();
        effect.GetComponent<EffectTimeTrigger>().OnFinish = () => 
        {
            Debug.Log("完成开局");
            if (onFinish != null)
            {
                onFinish();
            }
        };
    }

    #endregion


    void ChangeMoreGameButtonImage()
    {

    }
}
