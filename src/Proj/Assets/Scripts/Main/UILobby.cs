/*
 * Drives the lobby screen. Awake builds the 19-level experience table, opens the daily sign-in
 * panel when a day has passed, and runs the weekly check for the WeChat panel and its badge.
 * OnEnable refreshes gold, level, experience and badges from GameSave each time the lobby is
 * shown. Buttons wired in Start pass their actions to the StateLobby given through SetState, which
 * must be set before any click. Choosing a mode slides the lobby panels away, turns off the mode
 * buttons' colliders, and after a short delay moves the player case to its room position. OnEnable
 * reverses this.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class UILobby : UIBase
{
    bool showBigAds;

    private const int SPEED = 6;

    /// <summary>
    /// Receives every lobby action. It is null until SetState is called.
    /// </summary>
    private StateLobby myState;
  
    UnityEngine.GameObject btn_XueZhan;
    UnityEngine.GameObject btn_XueLiu;
    UnityEngine.GameObject btn_GameSetting;
    UnityEngine.GameObject btn_GameSign;
    UnityEngine.GameObject btn_GameLuckydraw;
    UnityEngine.GameObject btn_Shop;
    public GameObject btn_Firstrecharge;
    public GameObject btn_WeiChet;
    UnityEngine.GameObject btn_Recharge;
    UnityEngine.GameObject exp;
    UnityEngine.GameObject lv;
    UnityEngine.GameObject GoldCount;
    TweenTransform right;
    TweenTransform left;
    TweenTransform up;
    TweenTransform gril;

    public GameObject TEST;
    public GameObject btn_Back;

    /// <summary>
    /// playerCase_Now is moved to the local position of either playerCase_Main or playerCase_Room,
    /// which serve only as position markers.
    /// </summary>
    public Transform playerCase_Main;
    public Transform playerCase_Room;
    public Transform playerCase_Now;

    public GameObject gril_gameObject;
    void Awake()
    {
        if (GameSave.WeiXinName == null)
        {
            GameSave.WeiXinName = "sample_account_2018";
        }

        // These lookups run in Awake because isOpenWeiChet, and InitPlayerDate through OnEnable,
        // need btn_WeiChet, btn_Firstrecharge and lv before Start runs.
        btn_Shop = transform.Find("Btn_Left/Btn_Shop").gameObject;

        btn_Firstrecharge = transform.Find("Btn_Left/Btn_Firstrecharge").gameObject;

        lv = transform.Find("HUD/Info/PlayerCase/level").gameObject;

        exp = transform.Find("HUD/Info/PlayerCase/level/Experience/Label").gameObject;

        btn_WeiChet = transform.Find("Btn_Left/Btn_WeiXin").gameObject;
        //IconChoose
        UIEventListener.Get(transform.Find("HUD/Info/PlayerCase/Player").gameObject).onClick = IconChoose;

        // Each level threshold is the running total of 20 * 1.618^i, rounded. Totals of two digits
        // or fewer round to the nearest ten, and larger ones keep their two leading digits. Trace:
        // i=0 gives 20; i=1 gives 32.36 + 20 = 52.36, rounded to 50; i=2 gives 52.36 + 50 =
        // 102.36, which has three digits and rounds to 100. Each total adds the already rounded
        // previous threshold.
        configs = new Config[19];
        for (int i = 0; i < 19; i++)
        {
            configs[i] = new Config();
            configs[i].icon = "mingcheng" + (i + 1);
            float exp = 20 * Mathf.Pow(1.618f, i);
            if (i > 0)
            {
                exp += configs[i - 1].exp;
            }
            // Approximates the digit count, e.g. log10(52.36) + 0.5 = 2.22 gives 2, and
            // log10(102.36) + 0.5 = 2.51 gives 3.
            int digits = Mathf.RoundToInt(Mathf.Log10(exp) + 0.5f);

            if (digits > 2)
            {
                exp = Mathf.RoundToInt(exp / Mathf.Pow(10f, digits - 2)) * Mathf.Pow(10f, digits - 2);
            }
            else
                exp = Mathf.RoundToInt(exp / 10) * 10;

            configs[i].exp = Mathf.RoundToInt(exp);
        }

        //配置每天一次的事件
        bool todaySign = (DateTime.Today - GameSave.CheckTime).Days > 0;
        if (todaySign)
        {
            UIMgr.Instance().OpenUi("UIGameSign");
        }
        // Runs after the sign-in panel may have opened, because the WeChat panel is held back
        // while sign-in is showing.
        isOpenWeiChet();
        AndroidSDK.Instance.LobbyEnter();
    }


    void OnEnable()
    {
        // Tween references are fetched again on every enable. InitPlayerDate relies on configs and
        // lv, both set in Awake.
        right = transform.Find("Btn_Left").GetComponent<TweenTransform>();
        left = transform.Find("Start").GetComponent<TweenTransform>();
        up = transform.Find("HUD").GetComponent<TweenTransform>();
        gril = transform.Find("BG/TextureGirl").GetComponent<TweenTransform>();
        InitPlayerDate();

        SetPlayerIcon();
        AndroidSDK.Instance.CAll_DestroyBannerAd();

        SoundManager.Instance.SetMusic_Lobby();

        // Rewinds the side panels and re-enables the mode buttons once the right panel's tween
        // finishes. The next call returns the player case to its main position.
        ChooseRoom(false);

        PlayDownWithMainPlayerCase();
   
        if (GameSave.IsOpenWeiXinGongZhongHao)
        {
            btn_WeiChet.SetActive(true);
        }
        else
        {
            btn_WeiChet.SetActive(false);
        }


    }

    void Test1()
    {
        Debug.Log("分享成功!");
    }

    void Test2()
    {
        Debug.Log("分享失败!");
    }
    void Test3()
    {

    }

    void isOpenWeiChet()
    {
        // Weeks are counted in 7-day blocks from GameDefine.firstTime, starting at 1. For example,
        // day 15 gives 15 / 7 + 1 = 3. Entering a new week clears the saved claim flag.
        int myDay = (DateTime.Now - GameDefine.firstTime).Days;
        Debug.Log("当前是" + myDay);
        int weekNumber = (myDay / 7) + 1;
        Debug.Log("周" + weekNumber);

        if (weekNumber != GameSave.NowWeekNumber)
        {
            Debug.Log("保存------------");
            GameSave.NowWeekNumber = weekNumber;
            GameSave.IsGetWeekWeal = false;
        }

        // While the week's reward is unclaimed, the badge shows. Once more than a day has passed
        // since the last showing, the WeChat panel opens if it is enabled. If the sign-in panel is
        // open, GameDefine.IsPopUpWeiChet is set instead and no time is saved.
        if (GameSave.IsGetWeekWeal == false)
        {
            Debug.Log("打开===========");
          
           //判断是否需要打开微信公众号界面
            
            bool today = (DateTime.Now - GameSave.NowWeiXinTime).Days > 0;
            if (today)
            {
                if (!UIMgr.Instance().IsOpened("UIGameSign"))
                {
                    if (GameSave.IsOpenWeiXinGongZhongHao)
                    {
                         
                        UIMgr.Instance().OpenUi("UI_WeChat");
                        GameSave.NowWeiXinTime = DateTime.Now;
                    }
                }
                else {
                    GameDefine.IsPopUpWeiChet = true;
                }
                
            }


           
            btn_WeiChet.transform.Find("Sign").gameObject.SetActive(true);
          
        }
        else {
            btn_WeiChet.transform.Find("Sign").gameObject.SetActive(false);
        }
        
    }



    void IconChoose(GameObject obj)
    {
        // When the chooser reports done, the lobby icon is refreshed from GameSave.IconID.
        UIMgr.Instance().OpenUi("UI_ChoosePlayerIcon").GetComponent<UI_ChoosePlayerIcon>().onDone =
            SetPlayerIcon;
    }

    void SetPlayerIcon()
    {
        transform.Find("HUD/Info/PlayerCase/Player").GetComponent<UISprite>().spriteName = GameDefine.PlAYER_ICON[GameSave.IconID];
    }

    void Start()
    {
        // On iPad or in the editor, the girl artwork is scaled up by 1.2.
        if (SystemInfo.deviceModel.Contains("iPad") || Application.isEditor)
        {
            gril_gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            
        }


        // Collider reads btn_XueLiu and btn_XueZhan, which are found here, so it must not run
        // before Start. OnEnable only attaches it as a tween callback.
        btn_XueZhan = transform.Find("Start/Btn_xuezhan").gameObject;
       
        btn_XueLiu = transform.Find("Start/Btn_xueliu").gameObject;

        btn_GameSetting = transform.Find("HUD/Btn_Setting").gameObject;

        btn_GameSign = transform.Find("HUD/Btn_Sign").gameObject;

        btn_GameLuckydraw = transform.Find("HUD/Btn_Turn").gameObject;
        btn_Recharge = transform.Find("HUD/Info/Gold/Sprite").gameObject;

        UIEventListener.Get(btn_Back).onClick = (go) => {
            myState.BackUILobby(this);
        };

        // Both mode buttons share OnPlayGame, which tells them apart by name.
        UIEventListener.Get(btn_XueZhan.gameObject).onClick = OnPlayGame;
        UIEventListener.Get(btn_XueLiu.gameObject).onClick = OnPlayGame;
        UIEventListener.Get(btn_GameSetting.gameObject).onClick = OnPlaySetting;
        UIEventListener.Get(btn_GameSign.gameObject).onClick = OnPlaySign;
        UIEventListener.Get(btn_GameLuckydraw.gameObject).onClick = OnPlayLuckydraw;
        UIEventListener.Get(btn_Recharge.gameObject).onClick = OnPlayRecharge;
        // The shop button opens the same recharge flow as the gold icon.
        UIEventListener.Get(btn_Shop.gameObject).onClick = OnPlayRecharge;
        UIEventListener.Get(btn_Firstrecharge.gameObject).onClick = OnFirstrecharge;

        UIEventListener.Get(btn_WeiChet.gameObject).onClick = OnWeiXin;

        

        OtherCode_3 otherCode_3 = new OtherCode_3(5);

        OtherCode_4 otherCode_4 = new OtherCode_4(10);


        otherCode_3.Init();

        otherCode_4.Init();


        otherCode_4.Test1();
        otherCode_4.Test2();
        otherCode_4.Test3();
        otherCode_3.Test1();
        otherCode_3.Test2();
        otherCode_3.Test3();

        otherCode_3 = null;
        otherCode_4 = null;


        AndroidSDK.Instance.Call_Replenishment();
    }

    private void OnWeiXin(GameObject go)
    {
        Debug.Log("点击微信公众号按钮");
        UIMgr.Instance().OpenUi("UI_WeChat");
        
    }


    private void OnFirstrecharge(GameObject go)
    {
        myState.PlayFirstrecharge();
    }


    public void OnChangeWinPoit()
    {
        transform.Find("HUD/Info/Gold/GoldCount").GetComponent<UILabel>().text = GameSave.WinPoint.ToString();
    }

    /// <summary>
    /// The label shows experience over the current level's threshold, for example 60/100. The sign
    /// and lucky-draw buttons pulse with a badge only when available. Otherwise their scale tween
    /// is disabled and rewound and the scale is set to 1, so they do not freeze mid-pulse.
    /// </summary>
    public void InitPlayerDate()
    {
        Debug.Log("初始化金钱和经验、等级、称号");
        int level = SetLv();
        OnChangeWinPoit();
        transform.Find("HUD/Info/PlayerCase/level/Experience/Label").GetComponent<UILabel>().text =
            GameSave.Exp.ToString() + "/" + configs[level].exp.ToString();

        SetExpItem(GameSave.Exp, configs[level].exp);

        bool todaySign = (DateTime.Today - GameSave.CheckTime).Days > 0;
        bool todayTurn = GameSave.FreeLuckDraw > 0;
      


        transform.Find("HUD/Btn_Sign/Sign").gameObject.SetActive(todaySign);
        transform.Find("HUD/Btn_Sign").GetComponent<TweenScale>().enabled = todaySign;
        if (!todaySign)
        {
            transform.Find("HUD/Btn_Sign").GetComponent<TweenScale>().ResetToBeginning();
            transform.Find("HUD/Btn_Sign").localScale = Vector3.one;
        }
        transform.Find("HUD/Btn_Turn/Sign").gameObject.SetActive(todayTurn);
        transform.Find("HUD/Btn_Turn").GetComponent<TweenScale>().enabled = todayTurn;
        if (!todayTurn)
        {
            transform.Find("HUD/Btn_Turn").GetComponent<TweenScale>().ResetToBeginning();
            transform.Find("HUD/Btn_Turn").localScale = Vector3.one;
        }
     

        // The first-recharge button keeps pulsing until the purchase is made and its reward has
        // been collected.
        if (!GameSave.IsFirstPruchase || !GameSave.IsFirstGetted)
        {
            btn_Firstrecharge.GetComponent<TweenScale>().PlayForward();
            btn_Firstrecharge.transform.GetChild(0).gameObject.SetActive(true);
        }
        else {
            
            btn_Firstrecharge.GetComponent<TweenScale>().enabled = false;
            btn_Firstrecharge.transform.localScale = Vector3.one;
            btn_Firstrecharge.transform.GetChild(0).gameObject.SetActive(false);
        }
        

    }

    

    /// <summary>
    /// The part after the first underscore picks the mode. Btn_xueliu gives xueliu, 6 letters,
    /// which calls LoadRoom(true); Btn_xuezhan gives xuezhan, 7 letters, which calls
    /// LoadRoom(false). A name without an underscore throws IndexOutOfRangeException.
    /// </summary>
    void OnPlayGame(GameObject go)
    {
        string gameObjectName = go.name;

        int length = gameObjectName.Split('_')[1].Length;
        // Panels slide out and colliders turn off at once. The player case moves to its room
        // position after the 0.25 s wait in DelayedLoad.
        ChooseRoom(true);

        UpPlayForward();

        OpenStartCoroutine(true);

        if (length == 6)
        {
            Debug.Log("进入游戏======血流麻将===============");
            myState.LoadRoom(true);
        }
        else
        {
            Debug.Log("进入游戏=========血战麻将============");
            myState.LoadRoom(false);
        }
     


    }


    public void OpenStartCoroutine(bool isLoadingRoom)
    {
        StartCoroutine(DelayedLoad(isLoadingRoom));
    }

    IEnumerator DelayedLoad(bool isLoadingRoom)
    {

        yield return new WaitForSeconds(0.25f);
        if (isLoadingRoom)
        {
            PlayDownWithRoomPlayerCase();
        }
        else
        {
            PlayDownWithMainPlayerCase();
        }

    }
    void OnPlaySetting(GameObject go)
    {
        myState.PlaySetting();
    }

    void OnPlaySign(GameObject go)
    {
        myState.PlaySign();
    }

    void OnPlayLuckydraw(GameObject go)
    {
        myState.PlayLucky();
    }

    public void OnPlayRecharge(GameObject go)
    {
        myState.PlayRecharge();
    }

    public void SetState(StateLobby sl)
    {
       
        myState = sl;
    }




    /// <summary>
    /// Serializable so that configs appears in the inspector, though Awake overwrites any inspector
    /// values.
    /// </summary>
    [System.Serializable]
    public class Config
    {
        public int exp;
        public string icon;
    }




    /// <summary>
    /// Returns the index of the first threshold that the saved experience is below, and shows it as
    /// a level counted from 1. With thresholds 20, 50, 100, exp 60 gives index 2 and label 3.
    /// Experience at or above the last threshold returns the last index and shows 19.
    /// </summary>
    public int SetLv()
    {
        for (int i = 0; i < configs.Length; i++)
        {
            if (GameSave.Exp < configs[i].exp)
            {
                lv.transform.Find("Lv/Label").GetComponent<UILabel>().text = (i + 1).ToString();
                return i;
            }
        }
        lv.transform.Find("Lv/Label").GetComponent<UILabel>().text = configs.Length.ToString();
        return configs.Length - 1;
    }




    [SerializeField]
    Config[] configs;


    /// <summary>
    /// The slider fill is currentExp / levelExp as floats. The built thresholds start at 20, so the
    /// divisor is never zero.
    /// </summary>
    public void SetExpItem(int currentExp, int levelExp)
    {
        transform.Find("HUD/Info/PlayerCase/level/Experience").GetComponent<UISlider>().value = (1f * currentExp) / (1f * levelExp);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            PlayerPrefs.DeleteAll();
        }
    }

    /// <summary>
    /// true slides the panels out and disables the mode buttons at once. false rewinds each tween
    /// to its start and re-enables the buttons when the right panel's tween reports finished.
    /// </summary>
    public void ChooseRoom(bool positiveAndNegative)
    {
        if (positiveAndNegative == true)
        {
            right.PlayForward();
            left.PlayForward();
            gril.PlayForward();
            Collider(false);
        }
        else {

            right.PlayReverse();
            right.ResetToBeginning();
            left.PlayReverse();
            left.ResetToBeginning();
            gril.PlayReverse();
            gril.ResetToBeginning();
            right.AddOnFinished(OpenCollider);
        }
    }

    public void UpPlayBack()
    {
        up.PlayReverse();
        up.ResetToBeginning();
    }

    public void UpPlayForward()
    {
        up.PlayForward();
    }


    private void OpenCollider()
    {
        Collider(true);
    }


    public void Collider(bool iscan)
    {
        btn_XueLiu.transform.GetComponent<BoxCollider>().enabled = iscan;
        btn_XueZhan.transform.GetComponent<BoxCollider>().enabled = iscan;
    }

    private void ChangeLoadRoomPlayerCaseTransform()
    {
        // The room layout hides the level display, shows the back button and moves the player case
        // to the room marker. ChangeMainPlayerCaseTransform undoes each of these steps.
        lv.SetActive(false);
        btn_Back.SetActive(true);
        playerCase_Now.localPosition = playerCase_Room.localPosition;
    }
    private void ChangeMainPlayerCaseTransform()
    {
        lv.SetActive(true);
        btn_Back.SetActive(false);
        playerCase_Now.localPosition = playerCase_Main.localPosition;
    }

    /// <summary>
    /// Both variants move the player case first, then rewind the HUD tween to its start.
    /// </summary>
    private void PlayDownWithRoomPlayerCase()
    {
        ChangeLoadRoomPlayerCaseTransform();
        UpPlayBack();
    }
    private void PlayDownWithMainPlayerCase()
    {
        ChangeMainPlayerCaseTransform();
        UpPlayBack();

    }

    private void ScoreContrrol()
    {

    }
}
