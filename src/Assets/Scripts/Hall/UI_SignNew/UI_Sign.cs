/*
 * Daily sign-in panel with a seven-day row and a running total, kept in GameSave through
 * CheckTime, CheckCount, BtnCount and ContinuousRewardCount. Awake's InitData loads that state,
 * clamps the seven-day position to 0..7 and works out the day gap since the last sign-in. It
 * restarts the row once all seven days are done. Start's Init paints each day and wires the sign
 * button only if today is not yet signed. OnGetSign saves today, adds the day's configured money
 * and shows the reward popup. Finishing day seven banks an extra claim that OnGetReward spends for
 * 2000 points.
 */
using System;
using UnityEngine;

public class UI_Sign : UIBase
{
    /// <summary>
    /// 签到得几天
    /// </summary>
    public GameObject getSign;//签到按钮
    public GameObject getReward;//领取周末奖励
    public GameObject[] dayList;//7天
    public UILabel cumulativeLabel;//累计签到
    public UIButton close;//关闭背景
    public DateTime lastDate;//最后一次的签到日期
    public int cumulativeDay;//累计签到天数
    /// <summary>
    /// Number of days signed in the current seven-day row, kept between 0 and 7 by InitData and
    /// also used as the index of the next day to sign.
    /// </summary>
    private int day7Index = 0;//几次签到
    public Config[] configs;//7天签到配置表

    public BarConfig[] barConfigs;//累计签到


    public GameObject box;

    /// <summary>
    /// Result of DifferDays: -1 means already signed today, 0 means last signed yesterday, larger
    /// values mean a longer gap.
    /// </summary>
    private int differDay;//与最后签到的时间相差

    void OnEnable()
    {
        if (UIMgr.Instance().IsOpened("UILobby"))
        {
        }

    }

    void Awake() 
    {
        InitData();
    }

    void Start()
    {
        Init();
    }

    void OnDisable()
    {
        // Refreshes the lobby's player display whenever this panel is hidden, so points added here
        // show up there.
        UIMgr.Instance().GetUI("UILobby").GetComponent<UILobby>().InitPlayerDate();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init() 
    {
        Debug.Log(day7Index + "可以签到--------" + dayList.Length);
        for (int i = 0; i < dayList.Length; i++)
        {
            dayList[i].transform.Find("Sign").gameObject.SetActive(false);
            // Days before the current position are ticked. For example, with day7Index 3, days 0,
            // 1 and 2 show as signed.
            if (day7Index - 1 >= i)
            {
                SetDay7Obj(true, dayList[i], i);
            }
            else
            {
                SetDay7Obj(false, dayList[i], i);
            }
            // If today is already signed, the sign button is never wired. The day just before the
            // current position is ticked again instead.
            if (differDay == -1)
            {
                if (day7Index == i)
                {
                    SetDay7Obj(true, dayList[day7Index - 1], i - 1);
                }
            }
            else
            {
                Debug.Log(day7Index + "可以签到--------" + i);
                if (day7Index == i)
                {
                    UIEventListener.Get(getSign).onClick = OnGetSign;
                    SwitchBtngetSignColor(getSign.GetComponent<UISprite>(), true);
                    dayList[day7Index].transform.Find("Sign").gameObject.SetActive(true);
                }
            }
        }
        // Replaces any inspector value with the label found under Sprite/CumulativeLabel/Day
        // before ShowCumulativeLabel writes to it.
        cumulativeLabel = transform.Find("Sprite/CumulativeLabel/Day").GetComponentInChildren<UILabel>();
        ShowCumulativeLabel(cumulativeDay);
        AdditionalSignOnClick();
        UIEventListener.Get(box.gameObject).onClick = CloseWindow;
        UIEventListener.Get(close.gameObject).onClick = CloseWindow;
    }

    private void OnGetSign(GameObject go)
    {
        // The click handler is removed first, so a second tap cannot sign the same day twice.
        UIEventListener.Get(go).onClick = null;
        SwitchBtngetSignColor(go.GetComponent<UISprite>(), false);
        // Today's date goes both into the field and into GameSave, which makes the next InitData
        // see a gap of -1 until tomorrow.
        GameSave.CheckTime = lastDate = DateTime.Today;
        day7Index++;
        GameSave.BtnCount = day7Index;
        cumulativeDay++;
        GameSave.CheckCount = cumulativeDay;
        // The position is raised before lookup, so signing the first day pays configs[0].money.
        GameSave.WinPoint += configs[day7Index - 1].money;
        ShowCumulativeLabel(cumulativeDay);
        ShowReward(configs[day7Index - 1].money, configs[day7Index - 1].img);
        SetDay7Obj(true, dayList[day7Index - 1], day7Index - 1);
        dayList[day7Index - 1].transform.Find("Sign").gameObject.SetActive(false);
        // Only the seventh sign-in of a row adds an extra reward claim.
        CumulativeReward(day7Index);
        Debug.Log("7天额外奖励的次数 "+GameSave.ContinuousRewardCount);
        if (GameSave.ContinuousRewardCount == 0)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 领取额外的奖励
    /// </summary>
    /// <param name="go"></param>
    private void OnGetReward(GameObject go)
    {
        Debug.Log("领取连续七天签到的奖励");
        // The handler is removed and the button dimmed here; AdditionalSignOnClick turns them back
        // on if claims are still left.
        UIEventListener.Get(go).onClick = null;
        SwitchBtnGetRewardColor(go.GetComponent<UISprite>(), false);
        GameSave.ContinuousRewardCount--;
        GameSave.WinPoint += 2000;
        ShowReward(2000, string.Empty);

        AdditionalSignOnClick();
        Debug.Log("7天额外奖励的次数 " + GameSave.ContinuousRewardCount);
    }
    private void SetDay7Obj(bool isSigned, GameObject dayItem, int index)
    {
        dayItem.transform.Find("Right").gameObject.SetActive(isSigned);
        dayItem.transform.Find("LabelMoney").GetComponent<UILabel>().text = string.Empty + configs[index].money;
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        lastDate = GameSave.CheckTime;
        cumulativeDay = GameSave.CheckCount;
        day7Index = GameSave.BtnCount;
        Debug.Log("7天签到次数 " + day7Index);
        if (day7Index < 0)
        {
            day7Index = 0;
        }
        if (day7Index > 7) {
            day7Index = 7;
        }
        // DifferDays reads the lastDate field assigned just above, so the order of these lines
        // matters.
        differDay = DifferDays(DateTime.Today, lastDate);
        // Yesterday's sign-in continues the row. A finished row of seven restarts at 0, and that
        // restart is saved.
        if (differDay == 0)
        {
            Debug.Log("连续签到");
            if (day7Index >= 7)
            {
                day7Index = 0;
                GameSave.BtnCount = 0;
            }
        }
        else if (differDay == -1)
        {
            Debug.Log("已签到:");
        }
        else
        {
            Debug.Log("断签");
            // Any other gap keeps the partial progress; only a finished row is restarted.
            if (day7Index >= 7)
            {
                day7Index = 0;
                GameSave.BtnCount = 0;
            }
        }
        Debug.Log("签到状态" + differDay + "累计签到:" + cumulativeDay + " 8天签到次数 "+day7Index);
    }
    /// <summary>
    /// 签到领取点击事件
    /// </summary>
    /// <param name="go"></param>
    public void Sign(GameObject go)
    {
    }

    /// <summary>
    /// 关闭打开的窗口
    /// </summary>
    /// <param name="go"></param>
    public void CloseWindow(GameObject go)
    {
        if (UIMgr.Instance().IsOpened("UILobby"))
        {
        }

        Debug.Log("关闭窗口");
        PopUpWeChat();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 弹出微信公众号
    /// </summary>
    private void PopUpWeChat()
    {

        // Opens the WeChat panel only if the popup flag is still set, no room UI is open and the
        // account setting allows it. Clearing the flag afterwards stops it from opening again
        // until the flag is set once more.
        if (GameDefine.IsPopUpWeiChet 
            && !UIMgr.Instance().IsOpened("UI_Room")
            && GameSave.IsOpenWeiXinGongZhongHao)
        {
            UIMgr.Instance().OpenUi("UI_WeChat");
            GameSave.NowWeiXinTime = System.DateTime.Now;
            GameDefine.IsPopUpWeiChet = false;
        }

    }
    /// <summary>
    /// 差值天数
    /// </summary>
    /// <param name="nowTime"></param>
    /// <param name="lastTime"></param>
    /// <returns></returns>
    public int DifferDays(DateTime nowTime, DateTime lastTime)
    {
        // Whole days from the lastDate field to nowTime, minus one. For example, signing yesterday
        // gives 1 - 1 = 0 and signing today gives -1.
        int differ = (nowTime - lastDate).Days;
        return differ - 1;
    }

    /// <summary>
    /// 累计签到
    /// </summary>
    /// <param name="day"></param>
    public void ShowCumulativeLabel(int day)
    {
        Debug.Log("累计签到" + day);
        cumulativeLabel.text = day.ToString();
    }

    /// <summary>
    /// 显示领取到的金币数量
    /// </summary>
    public void ShowReward(int money, string name)
    {
        UI_GongXiHuoDe gongXi = UIMgr.Instance().OpenUi("UIGongXiHuoDe").GetComponent<UI_GongXiHuoDe>();
        // When the reward popup closes, the WeChat panel may open under the same rules as
        // PopUpWeChat, with the extra check that the sign UI is not open.
        gongXi.onClose = () =>
        {
            if (!UIMgr.Instance().IsOpened("UIGameSign")
                && GameDefine.IsPopUpWeiChet 
                && !UIMgr.Instance().IsOpened("UI_Room") 
                && GameSave.IsOpenWeiXinGongZhongHao)
            {
                UIMgr.Instance().OpenUi("UI_WeChat");
                GameSave.NowWeiXinTime = System.DateTime.Now;
                GameDefine.IsPopUpWeiChet = false;
            }
            // The callback removes itself so it runs only once per popup.
            gongXi.onClose = null;
        };
        gongXi.Clean();
        gongXi.ShowItems(string.Empty, money.ToString(), name);
        // Showing any reward also hides the sign panel.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示领取累计签到领取到的金币数量
    /// </summary>
    public void ShowCumulativeReward(int money, string name)
    {
        UI_GongXiHuoDe gongXi = UIMgr.Instance().OpenUi("UIGongXiHuoDe").GetComponent<UI_GongXiHuoDe>();
        gongXi.ShowItems(string.Empty, money.ToString(), name);
    }
    /// <summary>
    /// 累计签到7天奖励
    /// </summary>
    /// <param name="index"></param>
    private void CumulativeReward(int index)
    {
        // Index is the position just reached, so only the seventh day of a row adds a claim and
        // lights the reward button.
        if (index == 7)
        {
            GameSave.ContinuousRewardCount++;
            UIEventListener.Get(getReward).onClick = OnGetReward;
            SwitchBtnGetRewardColor(getReward.GetComponent<UISprite>(),true);
        }
    }

    /// <summary>
    /// 额外双倍奖励
    /// </summary>
    private void AdditionalSignOnClick()
    {
        // Lights and wires the extra-reward button while any banked claims remain.
        if (GameSave.ContinuousRewardCount > 0)
        {
            UIEventListener.Get(getReward).onClick = OnGetReward;
            SwitchBtnGetRewardColor(getReward.GetComponent<UISprite>(),true);
        }
    }
    /// <summary>
    /// 领取奖励按钮变暗
    /// </summary>
    /// <param name="img"></param>
    /// <param name="active"></param>
    private void SwitchBtnGetRewardColor(UISprite img,bool active) {
        if (active)
        {
            img.spriteName = "H_Btn";
        }
        else {
            img.spriteName = "btn_back";
        }
    }
    /// <summary>
    ///  签到变暗
    /// </summary>
    /// <param name="img"></param>
    /// <param name="active"></param>
    private void SwitchBtngetSignColor(UISprite img, bool active)
    {
        if (active)
        {
            img.spriteName = "Btn_LV";
        }
        else
        {
            img.spriteName = "btn_back";
        }
    }

    [Serializable]
    public class Config
    {
        public int dayCount;
        public int money;
        public string icon = string.Empty;
        public string img = string.Empty;
    }

    [Serializable]
    public class BarConfig
    {
        public int dayCount;
        public int money;
        public string icon = string.Empty;
    }

}
