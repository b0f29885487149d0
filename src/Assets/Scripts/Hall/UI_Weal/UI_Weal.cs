/*
 * Welfare panel that scales in on each enable. Every collider under Weal/Btn_Weal is bound to one
 * handler. OnWeal closes the panel and picks an action from the last character of the clicked
 * object's parent name: 1 gives relief gold, 2 opens the first-recharge UI and 3 gives free gold
 * after a video ad. Relief is refused above 1000 points. It is counted in a 12-hour window: the
 * first three claims pay 4000 after a confirm dialog, and later claims first go through a video
 * ad. Each grant refreshes the lobby's player display.
 */
using UnityEngine;

public class UI_Weal : UIBase
{
    private GameObject btn_back;
    private GameObject btn_Weal;
    private TweenScale tweenscale;
    // Use this for initialization
    void OnEnable()
    {
        // Resetting before playing makes the scale tween run from its start on every enable, not
        // only the first.
        tweenscale = transform.Find("Weal").GetComponent<TweenScale>();
        tweenscale.ResetToBeginning();
        tweenscale.PlayForward();
    }
    void Start()
    {
        Debug.Log("哈喽");
        btn_back = transform.Find("Weal/Back").gameObject;
        btn_Weal = transform.Find("Weal/Btn_Weal").gameObject;
        // Passing true also binds inactive children, so buttons shown later still respond.
        foreach (var item in btn_Weal.GetComponentsInChildren<BoxCollider>(true))
        {
            UIEventListener.Get(item.gameObject).onClick = OnWeal;
        }
        UIEventListener.Get(btn_back.gameObject).onClick = OnClose;
    }

    /// <summary>
    /// 领取
    /// </summary>
    private void OnWeal(GameObject go) {
        // The panel is hidden before any action runs, and the go argument is not read.
        OnClose(null);
        // Uses the last character of the parent's name as the action number. For example, a parent
        // named "Item3" gives 3. A name not ending in a digit makes int.Parse throw.
        switch (int.Parse(go.transform.parent.name.Substring(go.transform.parent.name.Length-1,1)))
        {
            case 1:
                GetRelieve();
                Debug.Log("1");
                break;
            case 2:
                UIMgr.Instance().OpenUi("UI_Firstrecharge");
                Debug.Log("2");
                break;
            case 3:
                OnFreeGold();
                Debug.Log("3");
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 领取救济金
    /// </summary>
    void GetRelieve() {
        if (GameSave.WinPoint > 1000)
        {
            string content = "您当前的金币大于1000!  无法领取救济金.";
            GameObject messageBox = UIMgr.Instance().OpenUi("UI_PopUp");
            messageBox.GetComponent<UI_PopUp>().ShowLabel(content);
            return;
        }
        Debug.Log(GameSave.RellieveDay+"   "+ GameSave.RellieveTime + "次");
        // Once 12 or more hours have passed since the window began, the window restarts now and
        // the claim count resets to 0.
        System.TimeSpan timeSpan= System.DateTime.Now-GameSave.RellieveDay;
        Debug.Log("时间间隔"+timeSpan.Hours);
        if (timeSpan.TotalHours >=12)
        {
            GameSave.RellieveDay = System.DateTime.Now;
            GameSave.RellieveTime = 0;
        }
        // Counts 0, 1 and 2 pass, so three claims per window go straight to the confirm dialog.
        // From the fourth claim on, the video-ad path is used.
        if (GameSave.RellieveTime<=2)
        {
            ADDRelieveMoney();
            return;
        }
        else
        {
            UI_Warning warning = UIMgr.Instance().OpenUi("UI_Warning").GetComponent<UI_Warning>();
            warning.Show("您当前可以领取救济金,\n  是否领取?", "领取");
            // The dialog's onClose clears IsJiuji, hides the dialog and asks for a video ad.
            // ShowADDRelieveMoney is the ad callback, so gold is paid only if the ad reports
            // success.
            warning.onClose = delegate {
                GameSetting.Instance.IsJiuji = false;
                warning.onClose = null;
                warning.gameObject.SetActive(false);
                AndroidSDK.Instance.CAll_ShowVideoAd(ShowADDRelieveMoney,0);
            };
            warning.onOK = delegate
            {
                warning.onOK = null;
                warning.gameObject.SetActive(false);
            };
        }
    }
    /// <summary>
    /// 观看视频获取钱
    /// </summary>
    private void ADDRelieveMoney() {
        UI_Warning warning = UIMgr.Instance().OpenUi("UI_Warning").GetComponent<UI_Warning>();
        warning.Show("您当前可以领取救济金,\n  是否领取?", "领取");
        // Each callback removes itself before acting, so one dialog can pay out at most once.
        warning.onClose = delegate {
            warning.onClose = null;
            warning.gameObject.SetActive(false);
            ShowADDRelieveMoney(true);
        };
        warning.onOK = delegate {
            warning.onOK = null;
            warning.gameObject.SetActive(false);
        };

    }
    private void ShowADDRelieveMoney(bool succ) {
        if (succ)
        {
            GameSave.WinPoint += 4000;
            UI_GongXiHuoDe gongXi = UIMgr.Instance().OpenUi("UIGongXiHuoDe").GetComponent<UI_GongXiHuoDe>();
            gongXi.Clean();
            gongXi.ShowItems(string.Empty, "4000", GameDefine.Gold_ICON[0]);
            // The claim count rises only on a paid grant, and a failed ad leaves it unchanged.
            GameSave.RellieveTime++;
            UIMgr.Instance().GetUI("UILobby").GetComponent<UILobby>().InitPlayerDate();
        }
    }
    public void OnFreeGold() {
        AndroidSDK.Instance.CAll_ShowVideoAd(VideoSucc,0);
    }
    /// <summary>
    /// Ad callback: a successful ad adds 3000 points through ADDMoney, and a failed one does
    /// nothing.
    /// </summary>
    private void VideoSucc(bool succ) {
        if (succ)
        {
            ADDMoney();
        }
    }
    /// <summary>
    /// 增加金币
    /// </summary>
    private void ADDMoney() {

        GameSave.WinPoint += 3000;
        UI_GongXiHuoDe gongXi = UIMgr.Instance().OpenUi("UIGongXiHuoDe").GetComponent<UI_GongXiHuoDe>();
        gongXi.Clean();
        gongXi.ShowItems(string.Empty, "3000", GameDefine.Gold_ICON[0]);
        UIMgr.Instance().GetUI("UILobby").GetComponent<UILobby>().InitPlayerDate();
    }
    private void OnClose(GameObject go) {
        gameObject.SetActive(false);
    }
    void Update () {
		
	}
}
