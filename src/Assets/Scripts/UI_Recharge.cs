/*
 * Recharge shop panel. Start labels each "yuanN" child under Container/Btn_Recharge with
 * configs[N] price and gold and binds its buy button to OnReCharge. A tap locks the UI, shows
 * UIBlock and sends the chosen config to AndroidSDK.Call_Pay. PurchaseCallBack unlocks the UI and
 * closes UIBlock. For a non-empty message it maps the message back to a tier through MsgIndex,
 * adds that tier's gold plus a fixed bonus, shows the reward popup and refreshes the lobby. Any
 * paid tier other than yuan0 marks first purchase and hides shoucong. Replenishment feeds a
 * payment message through the same path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIRecharge : UIBase
{


    private GameObject esc;
    private GameObject[] btn_yuan;
    /// <summary>
    /// Maps each buy button to its config index, built lazily from btn_yuan, so it needs Start to
    /// have run first.
    /// </summary>
    Dictionary<GameObject, int> configIndex;
    /// <summary>
    /// Maps each config's message, which is the string the payment callback returns, to its config
    /// index. A repeated message makes the lazy build throw on Add.
    /// </summary>
    Dictionary<string, int> msgIndex;

    [Serializable]
    public class Config
    {
        public int rmb;
        public int gold;
        public string message;
    }

    /// <summary>
    /// True from a buy tap until the payment callback, and blocks new purchases and the free-gold
    /// ad in the meantime.
    /// </summary>
    bool lockUI = false;
    /// <summary>
    /// Number of the last tapped "yuanN" button, used to tell whether a purchase counts as the
    /// first paid one.
    /// </summary>
    private int yuan;

    public GameObject shoucong;

    public Rurchase_success purchase_sussessed;








    public Dictionary<string, int> MsgIndex
    {
        get
        {
            if (msgIndex == null)
            {
                msgIndex = new Dictionary<string, int>();
                // One entry is built per child button, so configs must hold at least as many
                // entries as there are buttons.
                for (int i = 0; i < transform.Find("Container/Btn_Recharge").childCount; i++)
                {
                    msgIndex.Add(configs[i].message, i);
                }
            }
            return msgIndex;
        }
    }


    public Dictionary<GameObject, int> ConfigIndex
    {
        get
        {
            if (configIndex == null)
            {
                configIndex = new Dictionary<GameObject, int>();
                for (int i = 0; i < transform.Find("Container/Btn_Recharge").childCount; i++)
                {
                    // Reading ConfigIndex here returns the dictionary assigned just above, because
                    // the field is already non-null.
                    ConfigIndex.Add(btn_yuan[i], i);
                }
            }
            return configIndex;
        }
    }


    public Config[] configs;



    void OnEnable()
    {
        transform.Find("Container").GetComponent<TweenScale>().ResetToBeginning();
        transform.Find("Container").GetComponent<TweenScale>().PlayForward();
        if (UIMgr.Instance().IsOpened("UILobby"))
        {
        }

        // Once a first purchase is saved, the shoucong object stays hidden each time the panel
        // opens.
        if (GameSave.IsFirstPruchase)
        {
            shoucong.SetActive(false);
        }
    }

    // Use this for initialization
    void Start()
    {
        esc = transform.Find("Container/Esc").gameObject;
        btn_yuan = new GameObject[transform.Find("Container/Btn_Recharge").childCount];
        for (int i = 0; i < transform.Find("Container/Btn_Recharge").childCount; i++)
        {
            // Children must be named yuan0, yuan1 and so on, each with buy, rmb and Gold children.
            // Button i then shows configs[i].
            btn_yuan[i] = transform.Find("Container/Btn_Recharge/yuan" + i + "/buy").gameObject;
            transform.Find("Container/Btn_Recharge/yuan" + i + "/rmb").GetComponent<UILabel>().text = "¥" + configs[i].rmb;
            transform.Find("Container/Btn_Recharge/yuan" + i + "/Gold").GetComponent<UILabel>().text = configs[i].gold + string.Empty;
            UIEventListener.Get(btn_yuan[i]).onClick = OnReCharge;
        }

        // Taps on the panel root and on Esc both go to OnExit.
        UIEventListener.Get(gameObject).onClick = OnExit;
        UIEventListener.Get(esc.gameObject).onClick = OnExit;
    }


    /// <summary>
    /// 退出当前界面
    /// </summary>
    /// <param name="go"></param>
    public void OnExit(GameObject go)
    {
        // Only the root or Esc hides the panel. The first-recharge check below runs for any
        // caller.
        if (go == gameObject || go == esc)
        {
            if (UIMgr.Instance().IsOpened("UILobby"))
            {
            }
            gameObject.SetActive(false);

            Debug.Log("我退出了");
        }

        // Opens the first-recharge panel when a first purchase is recorded but its reward has not
        // been collected.
        if (!GameSave.IsFirstGetted)
        {
            if (GameSave.IsFirstPruchase)
            {
                UIMgr.Instance().OpenUi("UI_Firstrecharge");
            }

        }
    }
    /// <summary>
    /// 充值点击事件
    /// </summary>
    /// <param name="go"></param>
    public void OnReCharge(GameObject go)
    {
        if (!lockUI)
        {
            // Reads the tier from the parent name; for example, "yuan2" gives 2.
            string str = go.transform.parent.name;
            string str1 = str.Replace("yuan", string.Empty);
            int curyuan = int.Parse(str1);
            yuan = curyuan;
            Debug.Log(yuan);
            lockUI = true;
            UIMgr.Instance().OpenUi("UIBlock");

            // The index comes from ConfigIndex, so RewardGold uses the config that belongs to the
            // tapped button.
            RewardGold(ConfigIndex[go]);
        }
    }


    public delegate void Rurchase_success(bool isEnough);

    public void RewardGold(int index)
    {
        AndroidSDK.Instance.Call_Pay(configs[index].rmb.ToString(), configs[index].message, "金币购买", "金币", configs[index].message, "0",PurchaseCallBack);
    }

    private void PurchaseCallBack(string msg) {
        // An empty message means nothing was granted. Only the lock and the blocker are undone.
        if (msg.Equals(string.Empty))
        {
            lockUI = false;        
            UIMgr.Instance().CloseUi("UIBlock");
            return;
        }
        lockUI = false;
        UIMgr.Instance().CloseUi("UIBlock");
        UI_GongXiHuoDe temp = UIMgr.Instance().OpenUi("UIGongXiHuoDe").GetComponent<UI_GongXiHuoDe>();
        temp.Clean();
        // Each tier adds its config gold plus a fixed bonus. For example, tier 1 grants
        // configs[1].gold + 12000. A message not in MsgIndex makes this lookup throw. A tier above
        // 5 grants nothing but still runs the steps after the switch.
        switch (MsgIndex[msg])
        {
            case 0:
                GameSave.WinPoint += configs[MsgIndex[msg]].gold + 1000;
                // The icon index equals the tier, so GameDefine.Gold_ICON needs one entry per
                // tier.
                temp.ShowItems(string.Empty, (configs[MsgIndex[msg]].gold + 1000).ToString(), GameDefine.Gold_ICON[MsgIndex[msg]]);
                break;
            case 1:
                GameSave.WinPoint += configs[MsgIndex[msg]].gold + 12000;
                temp.ShowItems(string.Empty, (configs[MsgIndex[msg]].gold + 12000).ToString(), GameDefine.Gold_ICON[MsgIndex[msg]]);
                break;
            case 2:
                GameSave.WinPoint += configs[MsgIndex[msg]].gold + 54000;
                temp.ShowItems(string.Empty, (configs[MsgIndex[msg]].gold + 54000).ToString(), GameDefine.Gold_ICON[MsgIndex[msg]]);
                break;
            case 3:
                GameSave.WinPoint += configs[MsgIndex[msg]].gold + 160000;
                temp.ShowItems(string.Empty, (configs[MsgIndex[msg]].gold + 160000).ToString(), GameDefine.Gold_ICON[MsgIndex[msg]]);
                break;
            case 4:
                GameSave.WinPoint += configs[MsgIndex[msg]].gold + 410000;
                temp.ShowItems(string.Empty, (configs[MsgIndex[msg]].gold + 410000).ToString(), GameDefine.Gold_ICON[MsgIndex[msg]]);
                break;
            case 5:
                GameSave.WinPoint += configs[MsgIndex[msg]].gold + 1030000;
                temp.ShowItems(string.Empty, (configs[MsgIndex[msg]].gold + 1030000).ToString(), GameDefine.Gold_ICON[MsgIndex[msg]]);
                break;
            default:
                break;
        }
        UIMgr.Instance().GetUI("UILobby").GetComponent<UILobby>().InitPlayerDate();

        Debug.Log("=====" + yuan);
        // Any tier other than yuan0 counts as a paid first purchase, and listeners on
        // purchase_sussessed receive that result.
        bool flag = yuan == 0 ? false : true;
        if (purchase_sussessed != null)
            purchase_sussessed(flag);
        if (flag)
        {
            Debug.Log("打开第一次冲值");

            GameSave.IsFirstPruchase = true;
        }
        if (yuan > 0)
        {
            shoucong.SetActive(false);
        }
    }

    public void OnFreeGold(GameObject go)
    {
        if (!lockUI)
        {
            // Free gold comes from a video ad and is refused while a purchase is in progress.
            // ADMoney adds 3000 points only on success.
            AndroidSDK.Instance.CAll_ShowVideoAd(ADMoney,0);
        }
    }
    private void ADMoney(bool succ) {
        if (succ)
        {
            GameSave.WinPoint += 3000;
            UI_GongXiHuoDe gongxi = UIMgr.Instance().OpenUi("UIGongXiHuoDe").GetComponent<UI_GongXiHuoDe>();
            gongxi.Clean();
            gongxi.ShowItems(string.Empty, "3000", GameDefine.Gold_ICON[0]);

            UIMgr.Instance().GetUI("UILobby").GetComponent<UILobby>().InitPlayerDate();
        }
        
    }

    // Update is called once per frame
    void Update()
    {
    }
    internal void Replenishment(string succ)
    {
        UIMgr.Instance().OpenUi("UIBlock");
        PurchaseCallBack(succ);
        // PurchaseCallBack has already run above, so its first-purchase check used the yuan value
        // from before this call. This loop then records the matching button's number in yuan and
        // sets lockUI.
        foreach (KeyValuePair<GameObject, int> item in ConfigIndex)
        {
            if (MsgIndex[succ] == item.Value)
            {
                string str = item.Key.transform.parent.name;
                string str1 = str.Replace("yuan", string.Empty);
                int curyuan = int.Parse(str1);
                yuan = curyuan;
                Debug.Log(yuan);
                lockUI = true;
            }
        }
    }
}
