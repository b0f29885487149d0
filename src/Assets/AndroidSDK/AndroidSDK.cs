/*
 * Bridges a Unity game to Android code, relaying payments, pending-order recovery, login, quit,
 * banner, interstitial and video ads, rating prompts and analytics events. Every outgoing call
 * looks up the current Activity through com.unity3d.player.UnityPlayer and invokes a method on it
 * by name. Results come back through the public methods that take one string, which clear game
 * pause state and fire one-shot callbacks stored from the request. Launch time, total run time,
 * rating status and the pending order persist in PlayerPrefs through static properties that reach
 * the single instance set in Awake, so those properties only work once Awake has run. Remote
 * parameters from GetParam adjust ad pacing, rating gates and many GameDefine values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Random = UnityEngine.Random;

public class AndroidSDK : MonoBehaviour
{
    private static AndroidSDK _instance;

    public static AndroidSDK Instance
    {
        get { return _instance; }
    }

    private string unCompletePay = string.Empty;

    /// <summary>
    /// Caller's handler for the next payment result; Call_Pay replaces it only when a non-null
    /// handler is given, and PayCallBack invokes it without clearing it.
    /// </summary>
    public AndroidSDKGameEvent<string> PayEvent;

    /// <summary>
    /// One-shot interstitial handler; OnInterstitialAdClick fires it and then sets it to null.
    /// </summary>
    public AndroidSDKGameEvent<bool> onAdByCallBack;

    /// <summary>
    /// One-shot video handler; OnVideoAdCallBack fires it and then sets it to null.
    /// </summary>
    public AndroidSDKGameEvent<bool> onVideoAdCallBack;

    /// <summary>
    /// One-shot rating handler, set by Rate after the dialog is requested and cleared by
    /// RateSuccess.
    /// </summary>
    public AndroidSDKGameEvent<bool> onRateSuccess;

    #region 三分钟退出策略

    // 游戏的最近一次的进入的时间
    private DateTime start;

    /// <summary>
    /// Handler stored by AddParam; nothing in this class invokes it.
    /// </summary>
    public AndroidSDKGameEvent AddParamCallBack;

    #endregion

    /// <summary>
    /// Session counter read by InterstitialIfShow to space out interstitials; it is only read here.
    /// </summary>
    public static int TheGameSession = 0;

    #region 视频加载

    /// <summary>
    /// True once VideoInitSucc reports "1"; while false, Call_InitVideoAd asks for a load and
    /// UpdateInitVideo keeps its timer running.
    /// </summary>
    [NonSerialized] public bool videoLoadAd = false;
    // 定时加载视频的标记

    #endregion

    #region 三分钟退出策略

    [NonSerialized] public bool if_timing = false;


    /// <summary>
    /// Seconds accumulated toward the next one-second step of the countdown in Update_ThreeMinutes.
    /// </summary>
    private float nexttime = 0f;

    /// <summary>
    /// Countdown length in seconds (180, three minutes), used when no saved value exists and after
    /// the countdown ends.
    /// </summary>
    [NonSerialized] public int starttime = 180;

    /// <summary>
    /// Remaining countdown seconds, loaded by GetTiming on resume and saved by SetTiming on pause
    /// and quit.
    /// </summary>
    private int timing;

    /// <summary>
    /// 第一次启动的时间
    /// </summary>
    private string firstStartTime;

    /// <summary>
    /// 运行的总时间
    /// </summary>
    private int runTime;

    /// <summary>
    /// Rating prompts allowed so far; it lives only in memory, so it starts at zero each time the
    /// component is created.
    /// </summary>
    private int rateCountOnDay;

    /// <summary>
    /// Cached rating flag behind the IsRated property, refreshed from PlayerPrefs on each read when
    /// the key exists.
    /// </summary>
    private bool isRated = false;

    #endregion

    #region UnityBanner

    /// <summary>
    /// True while the Android side reports a banner showing; it blocks CAll_ShowBannerAd and pauses
    /// the retry timer in Update_BannerIsShow.
    /// </summary>
    private bool banner_succ = false;

    #endregion

    public static string RateTitleCN = "玩的开心吗？";
    public static string RateTextCN = "给我们一个评价吧，祝你好运！\n";
    public static string RateYesButCN = "现在就去";
    public static string RateNoButCN = "以后再说";
    public static string RateSuccButCN = "感谢您的评价";
    public static string RateTitleEN = "RATE US！";
    public static string RateTextEN = "Please give us a review.And good luck！\n";
    public static string RateYesButEN = "GO";
    public static string RateNoButEN = "No";
    public static string RateSuccButEN = "Thank you for your comment.";
    /// <summary>
    /// Minutes that must pass after first launch before a rating prompt may appear; CommentWhether
    /// falls back to 30 when this does not parse.
    /// </summary>
    public static string TIME_INTERVAL = "30";
    public static string RateNumber = "3";
    /// <summary>
    /// BANNER, INTERSTITIAL and VIDEO enable their ad type only when they are exactly "1".
    /// </summary>
    public static string BANNER = "1";
    public static string INTERSTITIAL = "1";
    public static string VIDEO = "1";
    /// <summary>
    /// Allowed hours, given as "start-end" pairs joined by '|' and tested by JudgeTimeRange.
    /// </summary>
    public static string TIME_RANGE = "0-24";
    /// <summary>
    /// Interstitial spacing read by InterstitialIfShow: a negative value disables interstitials, 0
    /// allows every one, and n allows one session in every n+1.
    /// </summary>
    public static string InterstitialNumber = "-1";


    /// <summary>
    /// Remote switch for rating prompts; only "1" lets CommentWhether pass, and GetParam overwrites
    /// it, leaving it empty when the key is absent.
    /// </summary>
    private string rate = "0";

    #region MEID二十亿

    // 设置Meid
    private string meid = string.Empty;

    /// <summary>
    /// Banner retry interval in seconds, overridable by the remote BannerIntervalTime and copied
    /// into bannertime by InitBannerTime.
    /// </summary>
    private float bannernexttime = 40f;

    /// <summary>
    /// Seconds left before Update_BannerIsShow tries to show the banner again.
    /// </summary>
    private float bannertime = 15f;

    public string MEID
    {
        get { return meid; }
    }

    #endregion


    [HideInInspector] public int OppoAdSwitch = 0;

    [HideInInspector] public bool isCompensateReward = false;

    /// <summary>
    /// Unit selector for TDOA; the spellings are used as they stand.
    /// </summary>
    public enum _time
    {
        days,
        housrs,
        minutes,
        seconds
    }

    /// <summary>
    /// Countdown before the video load timer resets; it starts at 2 seconds and resets to
    /// initViodeTimeLimt.
    /// </summary>
    private float initVideoTime = 2f; // 视频初始化的计时器

    private float initViodeTimeLimt = 10f; // 视频初始化的限制时间

    #region 基础的方法

    /// <summary>
    /// Sets the singleton before any static property runs, since they all dereference Instance.
    /// DontDestroyOnLoad keeps the bridge alive across scene loads.
    /// </summary>
    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(this);
        // 第一次启动的时间
        FirstStartTime = DateTime.Now.ToString();
    }

    void Start()
    {
        // 没有一开始的时候发送登陆时间
        Instance.CAll_Login();
    }

    /// <summary>
    /// Checked every frame: Escape, which is also the Android back button in Unity, asks the
    /// Android side to handle app quit instead of quitting here.
    /// </summary>
    void Update()
    {
        if (ClickBack())
        {
            CAll_AppQuit();
        }

        // 初始化视频
        UpdateInitVideo();
    }

    /// <summary>
    /// Going to the background adds the foreground minutes since start to the stored total and
    /// saves the countdown. Returning restores the countdown flag and seconds and restarts the
    /// foreground clock.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Whole minutes are truncated, so a 90-second stretch adds 1 and a 50-second one adds
            // nothing.
            RunTime += (int)(DateTime.Now - start).TotalMinutes;
            SetTiming(timing);
            //当游戏暂停的时候更新游戏累计时间

            // 游戏程序暂停了，游戏是处于后台的
            // 游戏程序暂停之后的事情
            // 游戏需要计时
        }
        else
        {
            // 游戏没有暂停，但是游戏是在前台
            // 游戏程序重回游戏界面后的事情
            if_timing = PlayerPrefs.HasKey("if_timing") ? PlayerPrefs.GetInt("if_timing") == 1 ? true : false : false;
            // start must be reset here, or the next pause would count the time spent in the
            // background as well.
            timing = GetTiming();
            start = DateTime.Now;
        }
    }


    /// <summary>
    /// Same bookkeeping as pausing, so a session that ends without a pause is still added to
    /// RunTime.
    /// </summary>
    void OnApplicationQuit()
    {
        // 游戏程序退出之后
        RunTime += (int)(DateTime.Now - start).TotalMinutes;
        SetTiming(timing);
    }

    #endregion

    /// <summary>
    /// Stores the product id as the pending order before contacting Android, so a purchase cut off
    /// by a crash can be retried later through Call_Replenishment.
    /// </summary>
    public void Call_Pay(string money, string verification, string name, string description,
        string productid, string paytype, AndroidSDKGameEvent<string> PayCallBack)
    {
        try
        {
            // Written through the property, so the pending order reaches PlayerPrefs at once.
            UnCompletePay = productid.ToString();
            if (PayCallBack != null)
            {
                PayEvent = PayCallBack;
            }

            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // Argument order on the Java side is money, name, description, verification,
            // productid, paytype, which differs from this method's parameter order.
            currentActivity.Call("Pay", money, name, description, verification, productid, paytype);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }


    /// <summary>
    /// 未完成的付款订单
    /// </summary>
    public string UnCompletePay
    {
        // Reads and writes go straight to PlayerPrefs; an empty string means no order is pending.
        get { return PlayerPrefs.GetString("UnCompletePay", string.Empty); }
        set
        {
            PlayerPrefs.SetString("UnCompletePay", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// 补单，所有的补单应该转移到第三方进行处理
    /// </summary>
    public void Call_Replenishment()
    {
        Debug.Log("UnCompletePay" + UnCompletePay);
        // Asks Android to recover only when a pending order exists; the answer arrives in
        // ReplenishmentCallBack.
        if (UnCompletePay != string.Empty)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("Replenishment", UnCompletePay);
        }
    }

    #region 登录

    /// <summary>
    /// Called once from Start, so the login notice goes out after every instance has finished
    /// Awake.
    /// </summary>
    private void CAll_Login()
    {
        try
        {
            Debug.Log("CAll_Login");
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("Login");
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    #endregion

    #region 退出登录

    /// <summary>
    /// Only notifies Android; the process ends when the Android side calls back AppQuit.
    /// </summary>
    public void CAll_AppQuit()
    {
        try
        {
            Debug.Log("AppQuit");
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("AppQuit");
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// 标记进入lobby
    /// </summary>
    internal void LobbyEnter()
    {
        // Unlike most bridge calls this one has no try/catch, so a missing Activity method throws
        // to the caller.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("LobbyEnter");
    }

    #endregion

    #region Banner

    /// <summary>
    /// 展示banner广告
    /// 马达第三方的平台来展示
    /// </summary>
    public void CAll_ShowBannerAd()
    {
        try
        {
            if (BANNER.Equals("1"))
            {
                Debug.Log("当前Banner是否可以调用： " + !banner_succ);
                // Skipped while a banner is reported as showing, which avoids stacking banners.
                if (!banner_succ)
                {
                    Debug.Log("Unity展示Banner");
                    AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    currentActivity.Call("ShowBannerAd");
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// 删除当前的Banner
    /// </summary>
    public void CAll_DestroyBannerAd()
    {
        try
        {
            // Sent whenever banners are enabled; banner_succ is left for the Android callback to
            // update.
            if (BANNER.Equals("1"))
            {
                Debug.Log("Unity关闭Banner");
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                currentActivity.Call("DestroyBannerAd");
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    #endregion

    #region 插屏

    /// <summary>
    /// 展示插屏广告
    /// </summary>
    public void CAll_ShowInterstitialAd(AndroidSDKGameEvent<bool> interstitialAdByCallBack)
    {
        try
        {
            // A null handler leaves any earlier handler in place rather than clearing it.
            if (interstitialAdByCallBack != null)
            {
                onAdByCallBack = interstitialAdByCallBack;
            }

            // 取消或者开启插屏
            if (INTERSTITIAL.Equals("1"))
            {
                Debug.Log("Unity展示插屏");
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                // The "0"/"1" argument tells Android whether a handler waits for the result. Both
                // paths rely on OnInterstitialAdClick to reset time scale and music.
                if (interstitialAdByCallBack == null)
                {
                    Debug.Log("插屏回调为空");
                    currentActivity.Call("ShowInterstitialAd", "0");
                }
                else
                {
                    Debug.Log("插屏回调执行");
                    onAdByCallBack = interstitialAdByCallBack;
                    currentActivity.Call("ShowInterstitialAd", "1");
                }
            }
            else
            {
                // With interstitials disabled, a waiting caller gets an immediate false through
                // the normal result path, so game state still resumes.
                if (interstitialAdByCallBack != null)
                {
                    OnInterstitialAdClick("0");
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    #endregion

    #region 视频

    /// <summary>
    /// index is passed through to Android unchanged; the result arrives in OnVideoAdCallBack. With
    /// videos disabled, the handler is stored but never called.
    /// </summary>
    public void CAll_ShowVideoAd(AndroidSDKGameEvent<bool> videoAdByCallBack, int index)
    {
        try
        {
            if (videoAdByCallBack != null)
            {
                onVideoAdCallBack = videoAdByCallBack;
            }

            if (VIDEO.Equals("1"))
            {
                Debug.Log("Unity观看视频");
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                currentActivity.Call("ShowVideoAd", index);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Asks Android to load only while no ad is ready; VideoInitSucc reports the outcome.
    /// </summary>
    void Call_InitVideoAd(int index)
    {
        try
        {
            if (VIDEO.Equals("1"))
            {
                // 判断视频广告是否加载完毕
                if (!videoLoadAd)
                {
                    AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    currentActivity.Call("InitVideoAd", index);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Fire-and-forget request with no try/catch; no handler for a reply is defined here.
    /// </summary>
    void Call_IsLoadAllVideo()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("IsLoadingAll");
    }

    #endregion

    #region 方法回调

    /// <summary>
    /// 当前所有版本都在使用，是支付异常和支付正常的回调
    /// </summary>
    /// <param name="text"></param>
    public void ShowToast(string text)
    {
        // Shows a native Android toast; PayCallBack and ReplenishmentCallBack use it to show
        // mismatched order ids.
        try
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("ShowToast", text);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Closes the app; this is the step that finishes the quit flow begun by CAll_AppQuit.
    /// </summary>
    public void AppQuit(string str)
    {
        Application.Quit();
    }

    /// <summary>
    /// 支付回调
    /// </summary>
    /// <param name="succ"></param>
    public void PayCallBack(string succ)
    {
        // The returned id is checked against the pending order, but a mismatch only shows a toast;
        // the order is still cleared and the event still fires.
        if (succ != UnCompletePay)
        {
            ShowToast("订单信息错误:" + UnCompletePay + "  eq:" + succ);
        }

        // Cleared before notifying the game, so a handler that starts a new purchase is not
        // erased.
        UnCompletePay = string.Empty;
        if (PayEvent != null)
        {
            PayEvent(succ);
        }
    }

    /// <summary>
    /// Stricter than PayCallBack: a mismatch returns early and keeps the pending order for another
    /// try.
    /// </summary>
    public void ReplenishmentCallBack(string succ)
    {
        if (succ != UnCompletePay)
        {
            ShowToast("补单信息错误:" + UnCompletePay + "  eq:" + succ);
            return;
        }

        // The order is cleared first, then the recharge UI is opened and handed the product id to
        // grant.
        UnCompletePay = string.Empty;
        UIRecharge UIRecharge = UIMgr.Instance().OpenUi("UIRecharge").GetComponent<UIRecharge>();
        UIRecharge.Replenishment(succ);
    }

    /// <summary>
    /// Empty by design of the code: login results are not acted on here.
    /// </summary>
    public void LoginCallBack()
    {
    }

    /// <summary>
    /// 回调插屏相关的任务
    /// </summary>
    /// <param name="click"></param>
    public void OnInterstitialAdClick(string click)
    {
        // 恢复游戏状态
        AudioMgr.Instance().PlayBgm(1);
        // Undoes any pause from showing the ad, whether or not a handler is waiting.
        Time.timeScale = 1;
        if (onAdByCallBack != null)
        {
            if ("1".Equals(click))
            {
                // 视频展示成功
                onAdByCallBack(true);
            }
            else
            {
                onAdByCallBack(false);
            }

            // Cleared after the call, so a repeated or late Android callback cannot trigger the
            // same handler twice.
            onAdByCallBack = null;
        }
    }

    /// <summary>
    /// 广告视频回调
    /// </summary>
    /// <param name="show"></param>
    public void OnVideoAdCallBack(string show)
    {
        // 恢复游戏状态
        AudioMgr.Instance().PlayBgm(1);
        // Restores music and time scale exactly as the interstitial path does.
        Time.timeScale = 1;
        if (onVideoAdCallBack != null)
        {
            if ("1".Equals(show))
            {
                // 视频展示成功
                onVideoAdCallBack(true);
            }
            else
            {
                onVideoAdCallBack(false);
            }

            onVideoAdCallBack = null;
        }
    }

    /// <summary>
    /// 检测视频当前的状态
    /// </summary>
    /// <param name="succ"></param>
    public void VideoInitSucc(string succ)
    {
        if (VIDEO.Equals("1"))
        {
            // Only exactly "1" marks the video ready; any other value, including an empty string,
            // means not loaded.
            videoLoadAd = "1".Equals(succ);
            if (!succ.Equals("1"))
            {
                // After a failure the timer restarts from the full limit, giving a 10-second wait
                // before the next cycle.
                initVideoTime = initViodeTimeLimt; // 重置视频的初始化时间
            }
        }
    }

    /// <summary>
    /// proactive true skips the gates, for example when the player taps a rate button. Otherwise
    /// CommentWhether must pass, and a refusal may show an interstitial instead.
    /// </summary>
    public void Rate(AndroidSDKGameEvent<bool> callback, bool proactive)
    {
        try
        {
            if (!proactive)
            {
                bool isShowRateBut = CommentWhether();

                // The fallback interstitial has no handler, so it sends "0" to Android and only
                // resets music and time scale on return.
                if (!isShowRateBut)
                {
                    // 评价按钮没有通过，插屏可以展示的话优先展示插屏广告
                    if (InterstitialIfShow())
                    {
                        CAll_ShowInterstitialAd(null);
                    }

                    return;
                }
            }

            Debug.Log("可以评价");
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // Chinese system languages get the CN texts and every other language gets the EN set.
            if (IsTranslate())
            {
                currentActivity.Call("Rate", RateTitleCN, RateTextCN, RateYesButCN, RateNoButCN, RateSuccButCN);
            }
            else
            {
                currentActivity.Call("Rate", RateTitleEN, RateTextEN, RateYesButEN, RateNoButEN, RateSuccButEN);
            }
            // Stored after the Java call; an exception there skips storing it, and RateSuccess
            // will then do nothing.
            if (callback != null)
            {
                onRateSuccess = callback;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    public void RateSuccess()
    {
        // 评价成功
        if (onRateSuccess != null)
        {
            // IsRated is set only when a handler was waiting, so a success report with no pending
            // Rate call is not recorded.
            IsRated = true;
            onRateSuccess(true);
            onRateSuccess = null;
        }
    }

    /// <summary>
    /// Returns the absolute difference of two times in the chosen unit. minutes uses the total,
    /// while days, hours and seconds return only that component: a gap of 26h 10m gives 130 in
    /// minutes terms? No: 1570 minutes, 1 day, and 2 hours.
    /// </summary>
    private int TDOA(DateTime starttime, DateTime endtime, _time time)
    {
        DateTime dt_1 = starttime;
        DateTime dt_2 = endtime;

        //tick：1 tick=100-纳秒。可以通过下面方式转换
        TimeSpan ts1 = new TimeSpan(dt_1.Ticks);
        TimeSpan ts2 = new TimeSpan(dt_2.Ticks);

        // Duration makes the order of the two arguments irrelevant.
        TimeSpan ts4 = ts1.Subtract(ts2).Duration();
        switch (time)
        {
            case _time.days:
                return ts4.Days;
            case _time.housrs:
                return ts4.Hours;
            case _time.minutes:
                return (int)ts4.TotalMinutes;
            case _time.seconds:
                return ts4.Seconds;
            default:
                return -1;
        }
    }

    /// <summary>
    /// 判断是否要弹出评价
    /// </summary>
    /// <returns></returns>
    private bool CommentWhether()
    {
        Debug.Log("IsRated" + IsRated + "  rate : " + rate);
        if (!IsRated && rate.Equals("1"))
        {
            // 时间的差值
            var timedifference = TDOA(Convert.ToDateTime(FirstStartTime), DateTime.Now, _time.minutes);
            // The rate switch must be "1" and the game not yet rated. Then at least TIME_INTERVAL
            // minutes must have passed since first launch and fewer than RateNumber prompts shown.
            // Example: first launch 45 minutes ago, interval "30", count 0 of 3 gives true and the
            // count becomes 1.
            int n;
            //在线参数可以用
            int timeinterval = int.TryParse(TIME_INTERVAL, out n) ? n : 30;
            Debug.Log("tryparse:" + n + "---timeinterval" + timeinterval);
            int rateNum = int.TryParse(RateNumber, out n) ? n : 3;
            Debug.Log("tryparse:" + n + "---rateNum" + rateNum);
            // TDOA returns -1 only for an unknown unit, so this check always passes for minutes.
            if (timedifference != -1)
            {
                Debug.Log("评价获取到timedifference：---" + timedifference);

                Debug.Log("评价获取到：GameDefine.rate_number < int.Parse( GameDefine.RateNumber)---" + rateCountOnDay + "<" +
                          rateNum);
                Debug.Log("评价获取到：timedifference>=int.Parse(timeinterval)---" + timedifference + ">=" +
                          timeinterval);
                // Passing consumes one prompt, so at most RateNumber prompts can show before the
                // component is recreated.
                if (rateCountOnDay < rateNum && timedifference >= timeinterval)
                {
                    rateCountOnDay++;
                    return true;
                }
            }
        }

        Debug.Log("评价不能展示");
        return false;
    }

    #endregion

    #region 第一次启动时间

    private static string FirstStartTime
    {
        get
        {
            // 判断一下
            if (PlayerPrefs.HasKey("FirstStartTime"))
            {
                Instance.firstStartTime = PlayerPrefs.GetString("FirstStartTime");
            }

            return Instance.firstStartTime;
        }
        set
        {
            // 判断一下是不是第一次启动
            if (!PlayerPrefs.HasKey("FirstStartTime"))
            {
                // Written only when the key is missing, so the first launch time stays fixed for
                // good. That same first launch turns on the three-minute countdown.
                Instance.firstStartTime = value;
                PlayerPrefs.SetString("FirstStartTime", Instance.firstStartTime);
                PlayerPrefs.Save();
                // 游戆第一次启动，需要启动计算方式
                Instance.if_timing = true;
            }
        }
    }

    /// <summary>
    /// Total foreground minutes across sessions; the getter prefers the stored value over the
    /// cached field.
    /// </summary>
    private static int RunTime
    {
        get
        {
            if (PlayerPrefs.HasKey("RunTime"))
            {
                Instance.runTime = PlayerPrefs.GetInt("RunTime");
            }

            return Instance.runTime;
        }
        set
        {
            Instance.runTime = value;
            PlayerPrefs.SetInt("RunTime", Instance.runTime);
            PlayerPrefs.Save();
        }
    }

    #endregion

    #region 是否评价过了

    /// <summary>
    /// Persisted as the text "True"/"False" and read back with bool.Parse.
    /// </summary>
    private static bool IsRated
    {
        get
        {
            if (PlayerPrefs.HasKey("IsRated"))
            {
                Instance.isRated = bool.Parse(PlayerPrefs.GetString("IsRated"));
            }

            return Instance.isRated;
        }
        set
        {
            // Once the cached flag is true, assigning false has no effect, so a recorded rating
            // cannot be undone through this setter.
            if (!Instance.isRated)
            {
                Instance.isRated = value;
            }

            PlayerPrefs.SetString("IsRated", Instance.isRated.ToString());
            Debug.Log(Instance.isRated.ToString());
            PlayerPrefs.Save();
        }
    }

    #endregion

    #region GA方法

    /// <summary>
    /// All three overloads send GA_Event with matching arguments and silently discard any
    /// exception.
    /// </summary>
    [Obsolete("Please use GA.Event instead")]
    public void GA_Event(string name, Dictionary<string, string> dic, int du)
    {
        try
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject map = DicToMap(dic);

            currentActivity.Call("GA_Event", name, map, du);
        }
        catch (Exception)
        {
        }
    }

    [Obsolete("Please use GA.Event instead")]
    public void GA_Event(string name, Dictionary<string, string> dic)
    {
        try
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject map = DicToMap(dic);

            currentActivity.Call("GA_Event", name, map);
        }
        catch (Exception)
        {
        }
    }

    [Obsolete("Please use GA.Event instead")]
    public void GA_Event(string name)
    {
        try
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("GA_Event", name);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Copies entries into a java.util.HashMap. A null dictionary becomes a null map, and put's
    /// return value, the previous value, is typed as string and ignored.
    /// </summary>
    private AndroidJavaObject DicToMap(Dictionary<string, string> dictionary)
    {
        if (dictionary == null)
        {
            return null;
        }

        AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap");
        foreach (var keyValue in dictionary)
        {
            map.Call<string>("put", keyValue.Key, keyValue.Value);
        }

        return map;
    }

    #endregion

    #region 物理返回按钮

    /// <summary>
    /// Escape counts as a back press on every platform; Input.GetKeyDown is true only on the frame
    /// of the press.
    /// </summary>
    public bool ClickBack()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                return true;
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            return true;
        }

        return false;
    }

    #endregion

    #region 当前设备系统语言

    /// <summary>
    /// True for all three Chinese SystemLanguage values; Rate uses it to choose the dialog texts.
    /// </summary>
    public bool IsTranslate()
    {
        if (Application.systemLanguage == SystemLanguage.Chinese
            || Application.systemLanguage == SystemLanguage.ChineseSimplified
            || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            return true;
        }

        return false;
    }

    #endregion

    #region 当前网络状态

    /// <summary>
    /// Carrier data and local network both count as online; NotReachable and anything else count as
    /// offline.
    /// </summary>
    public bool IsNetworking()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            Debug.Log("当前为运行商网络（2g、3g、4g）");
            return true;
        }

        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("没有连接网络");
            return false;
        }

        return false;
    }

    #endregion

    #region 计时器

    /// <summary>
    /// 展示当前的计时器分秒值
    /// </summary>
    public string ShowTime()
    {
        // Formats timing as zero-padded mm:ss; 185 seconds gives "03:05".
        int nowminutes = timing / 60;

        int nowseconds = timing % 60;

        string showminutessign = nowminutes >= 10 ? nowminutes.ToString() : "0" + nowminutes;
        string showsecondssign = nowseconds >= 10 ? nowseconds.ToString() : "0" + nowseconds;

        return showminutessign + ":" + showsecondssign;
    }

    /// <summary>
    /// 判断当前的时间是否在在当前的时间段内
    /// </summary>
    /// <returns></returns>
    public bool JudgeTimeRange()
    {
        // 获取当前的时间
        int nowHours = DateTime.Now.Hour;

        // 格式为06-12|24-22 : 第一个符号代表开始时间，第二个符号代表结束时间 24小时制
        string time = TIME_RANGE;

        try
        {
            // Each '|'-separated pair is tested inclusively on the current hour. With
            // "06-12|22-24" at 23:00 the first pair fails (23 > 12) and the second passes (22 ≤ 23
            // ≤ 24).
            string[] timeRanges = time.Split('|');
            for (int i = 0; i < timeRanges.Length; i++)
            {
                string[] str = timeRanges[i].Split('-');
                if (nowHours - int.Parse(str[0]) >= 0 && nowHours - int.Parse(str[1]) <= 0)
                {
                    return true;
                }
            }
        }
        catch (Exception)
        {
            // A malformed range, such as a non-number or a part with no '-', makes the whole check
            // return false.
            return false;
        }


        return false;
    }

    /// <summary>
    /// Falls back to the full starttime when nothing was saved, and updates the field as well as
    /// returning it.
    /// </summary>
    private int GetTiming()
    {
        if (PlayerPrefs.HasKey("timing"))
        {
            timing = PlayerPrefs.GetInt("timing");
        }
        else
        {
            timing = starttime;
        }

        return timing;
    }

    /// <summary>
    /// Saves the seconds and the on/off flag together so resume can restore both.
    /// </summary>
    private void SetTiming(int time)
    {
        timing = time;
        PlayerPrefs.SetInt("timing", time);
        PlayerPrefs.SetInt("if_timing", if_timing ? 1 : 0);
        PlayerPrefs.Save();
    }

    #endregion

    #region 计时器更新

    /// <summary>
    /// Needs a caller every frame; it is not called from Update in this class. Deltas add up until
    /// a full second passes, then one second is removed and the accumulator resets.
    /// </summary>
    public void Update_ThreeMinutes()
    {
        if (if_timing)
        {
            if (timing > 0)
            {
                // The frame that steps the count adds no delta, so each tick takes slightly more
                // than one real second.
                if (nexttime >= 1f)
                {
                    timing--;
                    nexttime = 0;
                }
                else
                {
                    nexttime += Time.deltaTime;
                }
            }
            else
            {
                // At zero the countdown turns itself off and refills to starttime, ready for the
                // next time it is enabled.
                if_timing = false;
                timing = starttime;
            }
        }
    }

    #endregion

    #region Banner场景更新

    /// <summary>
    /// Each report, showing or not, restarts the retry interval, so a hidden banner waits a full
    /// bannernexttime before the next attempt.
    /// </summary>
    public void BannerSuccessShow(string str)
    {
        banner_succ = str.Equals("1"); // 停止展示之后会回调，此处用于判断当前banner是否在展示
        InitBannerTime(); // 初始化banner的时间
        Debug.Log("UnityBanner回调： " + banner_succ + " 间隔时间： " + bannertime);
    }


    /// <summary>
    /// Restarts the retry countdown from bannernexttime, which is 40 seconds unless the remote
    /// BannerIntervalTime overrides it.
    /// </summary>
    public void InitBannerTime()
    {
        bannertime = bannernexttime;
    }

    /// <summary>
    /// Needs a per-frame caller. While no banner shows, it counts down and then requests one.
    /// Example: interval 40 means a retry about every 40 seconds until Android reports "1".
    /// </summary>
    public void Update_BannerIsShow()
    {
        try
        {
            if (!banner_succ)
            {
                // The timer resets before the request, so an exception inside the show call does
                // not cause a retry on every frame.
                if (bannertime <= 0)
                {
                    InitBannerTime();
                    Instance.CAll_ShowBannerAd();
                }
                else
                {
                    bannertime -= Time.deltaTime;
                }
            }
        }
        catch (Exception)
        {
            Debug.LogError("实时更新横幅广告加载错误");
        }
    }


    #endregion

    #region 更新视频的初始化

    public void UpdateInitVideo()
    {
        try
        {
            if (!videoLoadAd)
            {
                // When the timer runs out it only logs and restarts from initViodeTimeLimt; no
                // load request is sent from here.
                if (initVideoTime <= 0)
                {
                    Debug.Log("Unity进行初始化并设置初始化时间");
                    initVideoTime = initViodeTimeLimt;
                }
                else
                {
                    initVideoTime -= Time.deltaTime;
                }
            }
        }
        catch (Exception)
        {
            Debug.LogError("实时初始化视频错误");
        }
    }


    #endregion

    #region 插屏在线参数

    /// <summary>
    /// 四个场景插屏展示的广告
    /// </summary>
    public bool InterstitialIfShow()
    {
        // 是否展示插屏
        int n;
        // A value that does not parse is treated as -1, which disables interstitials.
        n = int.TryParse(InterstitialNumber, out n) ? n : -1;

        // 强行不显示的值
        if (n < 0)
        {
            return false;
        }

        // Otherwise the session index must be a multiple of n+1. With n = 2, sessions 0, 3 and 6
        // show and the rest do not.
        if (n == 0)
        {
            return true;
        }
        else if (TheGameSession % (n + 1) == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    #endregion

    #region 版本号判断

    /// <summary>
    /// 判断版本是否小于某个版本
    /// </summary>
    /// <param name="version"></param>
    /// <returns></returns>
    [Obsolete(message: "It's no use!Please")]
    public bool JudgeVersion(string version)
    {
        string[] strs1 = Application.version.Split('.');
        string[] strs2 = version.Split('.');
        if (strs2.Length != 2)
        {
            for (int i = 0; i < strs1.Length; i++)
            {
                if (int.Parse(strs1[i]) <= int.Parse(strs2[i]))
                    return false;
            }
        }

        return true;
    }

    #endregion

    #region Oppo广告升级商店开关

    /// <summary>
    /// 关闭展示升级商店
    /// Oppo推荐将开关的值存储在Android中
    /// </summary>
    /// <param name="value"></param>
    public void GetParameter(string value)
    {
        // int.Parse throws on text that is not a number, and that exception is not caught here.
        OppoAdSwitch = int.Parse(value);
        Debug.Log("Oppo广告开关： " + OppoAdSwitch);
    }

    #endregion

    #region Oppo补偿机制回调

    /// <summary>
    /// 补偿机制回调
    /// </summary>
    /// <param name="str"></param>
    public void SetCompensateReward(string str)
    {
        // Only exactly "1" turns the flag on; any other value turns it off.
        isCompensateReward = str.Equals("1");
        Debug.Log("补偿回调： " + isCompensateReward);
    }

    #endregion

    /// <summary>
    /// Applies remote parameters from a JSON object. Absent keys read as empty and leave the
    /// current values alone, except GoodLuck, which becomes false when it is absent or not "1".
    /// </summary>
    public void GetParam(string paramFromJson)
    {
        Debug.Log("GetParam---------" + paramFromJson);
        // Parsing happens outside the try blocks, so malformed JSON throws out of this method.
        JsonData paramDic = JsonMapper.ToObject(paramFromJson);
        try
        {
            // A bad BannerIntervalTime is caught by the outer catch and skips every later
            // assignment, including rate.
            if (GetParamFromJson(paramDic, "BannerIntervalTime") != string.Empty)
            {
                bannernexttime = float.Parse(GetParamFromJson(paramDic, "BannerIntervalTime"));
            }

            // All values are read as strings first; numbers are parsed only in the inner block
            // below.
            string lowNormal = GetParamFromJson(paramDic, "LowNormal");
            string midNormal = GetParamFromJson(paramDic, "MidNormal");
            string hghNormal = GetParamFromJson(paramDic, "HghNormal");
            string lowSanZhang = GetParamFromJson(paramDic, "LowSanZhang");
            string midSanZhang = GetParamFromJson(paramDic, "MidSanZhang");
            string hghSanZhang = GetParamFromJson(paramDic, "HghSanZhang");
            string lowMin = GetParamFromJson(paramDic, "LowMin");
            string lowMax = GetParamFromJson(paramDic, "LowMax");
            string midMin = GetParamFromJson(paramDic, "MidMin");
            string midMax = GetParamFromJson(paramDic, "MidMax");
            string hghMin = GetParamFromJson(paramDic, "HghMin");
            string cheat_Curve = GetParamFromJson(paramDic, "Cheat_Curve");
            string winRate = GetParamFromJson(paramDic, "WinRate");
            string effect = GetParamFromJson(paramDic, "Effect");
            string winCount = GetParamFromJson(paramDic, "WinCount");
            string maxPoint = GetParamFromJson(paramDic, "MaxPoint");
            string goodLuck = GetParamFromJson(paramDic, "GoodLuck");
            string lowAIRoom = GetParamFromJson(paramDic, "LowAIRoom");
            string midAIRoom = GetParamFromJson(paramDic, "MidAIRoom");
            string hghAIRoom = GetParamFromJson(paramDic, "HghAIRoom");
            string aiStrength = GetParamFromJson(paramDic, "AIStrength");
            string aiMaxChange = GetParamFromJson(paramDic, "AIMaxChange");
            string videoCountDown = GetParamFromJson(paramDic, "VideoCountDown");
            string twenty = GetParamFromJson(paramDic, "billion20");

            // 进行判断值
            rate = GetParamFromJson(paramDic, "rate");
            // Assigned even when absent, so a reply without a rate key disables rating prompts.
            Debug.Log(string.Format("rate:{0}", rate));

            Debug.Log("MEID" + twenty);
            // The assignments run in order, so a value that fails to parse leaves it and every
            // later GameDefine field unchanged, with no log.
            try
            {
                if (lowNormal != string.Empty)
                {
                    GameDefine.LowNormal = int.Parse(lowNormal);
                }

                if (midNormal != string.Empty)
                {
                    GameDefine.MidNormal = int.Parse(midNormal);
                }

                if (hghNormal != string.Empty)
                {
                    GameDefine.HghNormal = int.Parse(hghNormal);
                }

                if (lowSanZhang != string.Empty)
                {
                    GameDefine.LowSanZhang = int.Parse(lowSanZhang);
                }

                if (midSanZhang != string.Empty)
                {
                    GameDefine.MidSanZhang = int.Parse(midSanZhang);
                }

                if (hghSanZhang != string.Empty)
                {
                    GameDefine.HghSanZhang = int.Parse(hghSanZhang);
                }

                if (lowMin != string.Empty)
                {
                    GameDefine.LowMin = int.Parse(lowMin);
                }

                if (lowMax != string.Empty)
                {
                    GameDefine.LowMax = int.Parse(lowMax);
                }

                if (midMin != string.Empty)
                {
                    GameDefine.MidMin = int.Parse(midMin);
                }

                if (midMax != string.Empty)
                {
                    GameDefine.MidMax = int.Parse(midMax);
                }

                if (hghMin != string.Empty)
                {
                    GameDefine.HghMin = int.Parse(hghMin);
                }

                if (cheat_Curve != string.Empty)
                {
                    GameDefine.CHEAT_CURVE = float.Parse(cheat_Curve);
                }

                if (winRate != string.Empty)
                {
                    GameDefine.EMERGENCY_PROTECTION_WINRATE = float.Parse(winRate);
                }

                if (effect != string.Empty)
                {
                    GameDefine.LATELY_WINRATE_EFFECT = float.Parse(effect);
                }

                if (winCount != string.Empty)
                {
                    GameDefine.LATELY_WINRATE_COUNT = int.Parse(winCount);
                }

                if (maxPoint != string.Empty)
                {
                    GameDefine.BEGINNER_WINRATE_POINT = int.Parse(maxPoint);
                }

                // The only boolean switch: exactly "1" turns it on.
                if (goodLuck != string.Empty && goodLuck.Equals("1"))
                {
                    GameDefine.PLAYER_DEALTILES_GOODLUCK = true;
                }
                else
                {
                    GameDefine.PLAYER_DEALTILES_GOODLUCK = false;
                }

                if (lowAIRoom != string.Empty)
                {
                    GameDefine.ROOM_CHEAT_MODULUS_LOW = float.Parse(lowAIRoom);
                }

                if (midAIRoom != string.Empty)
                {
                    GameDefine.ROOM_CHEAT_MODULUS_MID = float.Parse(midAIRoom);
                }

                if (hghAIRoom != string.Empty)
                {
                    GameDefine.ROOM_CHEAT_MODULUS_HIGH = float.Parse(hghAIRoom);
                }

                if (aiStrength != string.Empty)
                {
                    GameDefine.AI_GOODTILES_EFFECT = float.Parse(aiStrength);
                }

                if (aiMaxChange != string.Empty)
                {
                    GameDefine.AI_MAX_CHEAT_CHANCE = float.Parse(aiMaxChange);
                }

                if (videoCountDown != string.Empty)
                {
                    GameDefine.VIDEO_COUNTDOWN = int.Parse(videoCountDown);
                }

                if (twenty != string.Empty)
                {
                    GameDefine.BILLION20MEID = twenty;
                    Debug.Log("Qc_____后台在线参数20亿");
                }
            }
            catch
            {
            }
        }
        catch (Exception)
        {
        }
    }

    #region MEID二十亿

    /// <summary>
    /// Grants 2,000,000,000 WinPoint once, when the device id equals the remote billion20 value.
    /// That value must be set by GetParam before this call for a match to happen.
    /// </summary>
    public void SetMEID(string meid)
    {
        this.meid = meid;
        // 绑定MEID成功
        if (this.meid != string.Empty && GameDefine.BILLION20MEID != string.Empty)
        {
            Debug.Log("Qc_______IMEI" + this.meid.Equals(GameDefine.BILLION20MEID));
            // 如果还没有进行绑定的话
            if (!GameSave.Instance.AddCoinForMEID)
            {
                // The flag is set before the points are added, and later calls see it and skip the
                // grant.
                if (this.meid.Equals(GameDefine.BILLION20MEID))
                {
                    Debug.Log("Qc_______IMEI2" + GameSave.Instance.AddCoinForMEID);
                    // 设置
                    GameSave.Instance.AddCoinForMEID = true;
                    // Long literal, so the addition is done in 64 bits.
                    GameSave.WinPoint += 2000000000L; // 增加20亿
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// 提供调用为了将参数传到游戏中
    /// </summary>
    /// <param name="addParam">通过参数给游戏物体设置文本</param>
    public void AddParam(AndroidSDKGameEvent addParam)
    {
        // A null argument keeps the handler already stored.
        if (addParam != null)
        {
            AddParamCallBack = addParam;
        }
    }

    /// <summary>
    /// 传入的参数是从json文件中获取的
    /// </summary>
    /// <param name="paramDic"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    private string GetParamFromJson(JsonData paramDic, string key)
    {
        // Missing keys give an empty string, which GetParam treats as not set; present values are
        // turned into text with ToString.
        string result = string.Empty;
        if (JsonDataContainsKey(paramDic, key))
        {
            result = paramDic[key].ToString();
        }

        return result;
    }

    /// <summary>
    /// 验证传入的参数
    /// </summary>
    /// <param name="data"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static bool JsonDataContainsKey(JsonData data, string key)
    {
        // Returns false for null data, non-object JSON (such as an array or scalar), or a missing
        // key, so callers can index only after a true result.
        bool result = false;
        if (data == null)
        {
            return result;
        }

        // Arrays and scalars are rejected before the IDictionary cast.
        if (!data.IsObject)
        {
            return result;
        }

        // JsonData exposes object members through IDictionary, and Contains checks the key.
        var dictionary = data as IDictionary;
        if (dictionary == null)
        {
            return result;
        }

        if (dictionary.Contains(key))
        {
            result = true;
        }

        return result;
    }
}
