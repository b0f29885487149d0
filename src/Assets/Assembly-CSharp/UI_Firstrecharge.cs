/*
 * First-recharge offer panel driven by two GameSave flags: whether the first purchase was made and
 * whether its reward was collected. The button label and the action on click follow those flags.
 * With no purchase, the button opens the recharge panel. After a purchase, it grants 60000 gold
 * once and updates the lobby. Once either flag is set, closing the panel stops the lobby button's
 * scale tween and hides that button's first child.
 */
using UnityEngine;

public class UI_Firstrecharge : UIBase {
    private GameObject btn_back,btn_immediately;
    private UILabel lable;

    private TweenScale tweenscale;
    void OnEnable()
    {
        // OnEnable runs before Start on first activation, so the label is looked up here, where
        // Onimmediately can rely on it later.
        lable = transform.Find("Firstrecharge/Btn_Go/Label").gameObject.GetComponent<UILabel>();
        tweenscale= transform.Find("Firstrecharge").GetComponent<TweenScale>();
        // Resetting before PlayForward replays the scale-in each time the panel opens.
        tweenscale.ResetToBeginning();
        tweenscale.PlayForward();
        if (!GameSave.IsFirstPruchase)
        {
            lable.text = "立即前往";
        }
        else if (!GameSave.IsFirstGetted)
        {
            lable.text = "立即领取";
        }
        else
        {
            lable.text = "已领取";
        }
        if (UIMgr.Instance().IsOpened("UILobby"))
        { 
         
        }
    }
    void OnDisable()
    {
        if (UIMgr.Instance().GetUI("UILobby") != null)
        {
            if (GameSave.IsFirstPruchase || GameSave.IsFirstGetted)
            {
                UILobby lobby = UIMgr.Instance().GetUI("UILobby").GetComponent<UILobby>();
                lobby.btn_Firstrecharge.GetComponent<TweenScale>().enabled = false;
                lobby.btn_Firstrecharge.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    } 
    // Use this for initialization
    void Start () {
        btn_back = transform.Find("Firstrecharge/Back").gameObject;
        btn_immediately = transform.Find("Firstrecharge/Btn_Go").gameObject;

        UIEventListener.Get(btn_immediately.gameObject).onClick = Onimmediately;
        UIEventListener.Get(btn_back.gameObject).onClick = OnClose;
    }

    void Onimmediately(GameObject go)
    {
        if (!GameSave.IsFirstPruchase)
        {
            GameObject recharge = UIMgr.Instance().OpenUi("UIRecharge");
            this.gameObject.SetActive(false);
            // The callback is attached after OpenUi returns; the purchase flag is set only when
            // the recharge panel reports true.
            recharge.GetComponent<UIRecharge>().purchase_sussessed = delegate (bool enough)
            {
                if (enough)
                {
                    GameSave.IsFirstPruchase = true;
                }
            };
        }
        else if (!GameSave.IsFirstGetted)
        {
            // The reward goes straight into GameSave.WinPoint; IsFirstGetted is set afterwards, so
            // the branch is not taken again.
            GameSave.WinPoint += 60000;
            UI_GongXiHuoDe gongxilabel=UIMgr.Instance().OpenUi("UIGongXiHuoDe").GetComponent<UI_GongXiHuoDe>();
            gongxilabel.Clean();
            gongxilabel.ShowItems("", 60000.ToString(), GameDefine.Gold_ICON[5]);
            // The lookup is relative to this panel's parent, so it assumes UILobby is a sibling
            // under the same parent object.
            transform.parent.Find("UILobby/HUD/Info/Gold/GoldCount").GetComponent<UILabel>().text = GameSave.WinPoint.ToString();
            GameSave.IsFirstGetted = true;
            lable.text = "已领取";
            UIMgr.Instance().GetUI("UILobby").transform.Find("Btn_Left/Btn_Firstrecharge").GetChild(0).gameObject.SetActive(false);
            this.gameObject.SetActive(false);
        }
    }
    void OnClose(GameObject go)
    {
        if (UIMgr.Instance().IsOpened("UILobby"))
        {
          
        }
        this.gameObject.SetActive(false);
    }
    void Update () {
		
	}
    static UIRecharge.Rurchase_success ga;

}
