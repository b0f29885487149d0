/*
 * Room-selection screen: the left panel holds the back button, and the right panel holds six room
 * buttons showing stake and gold range. OnEnable caches the two panel tweens, slides them in, and
 * enables the colliders once the right panel finishes. Start fills the labels and wires the
 * remaining buttons. Clicks are passed out through the Back and Startgame delegates, which the
 * owner must set after each enable because OnDisable clears them.
 */
using UnityEngine;

public class UI_Room : UIBase
{
    public delegate void GoBack();
    /// <summary>
    /// Called by the back button; while it is null, a click does nothing.
    /// </summary>
    public GoBack Back;
    public delegate void StartGame(int i);
    /// <summary>
    /// Receives the room number parsed from the clicked button's name.
    /// </summary>
    public StartGame Startgame;
    private TweenTransform left;
    private TweenTransform right;
    public UISprite model;

    void OnEnable()
    {
        // Unity runs OnEnable before Start, so these are already set when Start uses them.
        left = transform.Find("Left").GetComponent<TweenTransform>();
        right = transform.Find("Right").GetComponent<TweenTransform>();
        
        PositiveAndNegative(true);
        ShowGameModelInfo();
        UnlockInit();
    }

    private void ShowGameModelInfo()
    {
        // Any other game model leaves the sprite as it was.
        if (UI_GameResult.Model == GameModel.XueLiu)
            model.spriteName = "xueliuchenghe";
        else if (UI_GameResult.Model == GameModel.XueZhan)
            model.spriteName = "xuezhangdaodi";
    }

    void OnDisable()
    {
        // Clearing these means handlers set during the last opening are not called after a reopen
        // unless they are set again.
        Back = null;
        Startgame = null;
    }
    //分数
    void Start()
    {
        ShowScoreUI();

        // Initial1 and InitialChangeTree4 get their handlers here, once; the other four room
        // buttons are wired in UnlockInit on every enable.
        UIEventListener.Get(left.transform.Find("Btn_Back").gameObject).onClick = this.OnBack;
        UIEventListener.Get(right.transform.Find("RoomRoot/Initial1").gameObject).onClick = this.OnGoStart;
        UIEventListener.Get(right.transform.Find("RoomRoot/InitialChangeTree4").gameObject).onClick = this.OnGoStart;
        OtherCode_1 a = new OtherCode_1(6);
        OtherCode_2 b = new OtherCode_2(12);
        a.Init();
        b.Init();
        a = null;
        b = null;


    }
    void OnGoStart(GameObject go)
    {
        Debug.Log("按键响应" + go.name);
        if (Startgame != null)
        {
            Debug.Log("--------条幅广告为什么????---------");
            // The last character of the button's name is the room number, so "Senior3" gives 3.
            // Every room button's name must therefore end in a single digit.
            Startgame(int.Parse(go.name.Substring(go.name.Length - 1, 1)));
        }
    }
    public void Collide(bool isCan)
    {
        // Turns every collider under this screen on or off, so no button reacts while the panels
        // are moving.
        BoxCollider[] boxs = transform.GetComponentsInChildren<BoxCollider>();

        foreach (var item in boxs)
        {
            item.enabled = isCan;
        }
    }
    void OnBack(GameObject go)
    {
        if (this.Back != null)
        {
            Back();
        }
    }
    /// <summary>
    /// 正反
    /// </summary>
    /// <param name="forward"></param>
   public void PositiveAndNegative(bool forward)
    {
        if(forward)
        {
            left.ResetToBeginning();
            left.PlayForward();
            right.ResetToBeginning();
            right.PlayForward();
            // The colliders come back only after the right panel has finished sliding in.
            right.AddOnFinished(new EventDelegate.Callback(OpenCollide));
        }else
        {
            // Reversing and then rewinding puts both panels back at their start position, and the
            // colliders go off at once.
            left.PlayReverse();
            left.ResetToBeginning();
            right.PlayReverse();
            right.ResetToBeginning();
            Collide(false);
        }
    }
    private void OpenCollide()
    {
        Collide(true);
    }
    /// <summary>
    /// 分数赋值
    /// </summary>
    private void ShowScoreUI()
    {
        right.transform.Find("RoomRoot/Initial1/Lesser_value").GetComponent<UILabel>().text = GameDefine.LowNormal.ToString();
        right.transform.Find("RoomRoot/Intermediate2/Lesser_value").GetComponent<UILabel>().text = GameDefine.MidNormal.ToString();
        right.transform.Find("RoomRoot/Senior3/Lesser_value").GetComponent<UILabel>().text = GameDefine.HghNormal.ToString();

        right.transform.Find("RoomRoot/InitialChangeTree4/Lesser_value").GetComponent<UILabel>().text = GameDefine.LowSanZhang.ToString();
        right.transform.Find("RoomRoot/IntermediateChangeTree5/Lesser_value").GetComponent<UILabel>().text = GameDefine.MidSanZhang.ToString();
        right.transform.Find("RoomRoot/SeniorChangeTree6/Lesser_value").GetComponent<UILabel>().text = GameDefine.HghSanZhang.ToString();

        // Gold ranges are divided by 10000 and shown with 万 appended, so a maximum of 30000 shows
        // as 3. The lowest minimum is printed as it is.
        right.transform.Find("RoomRoot/Initial1/Glod/Label").GetComponent<UILabel>().text = GameDefine.LowMin + "-" + GameDefine.LowMax / 10000 + "万";
        right.transform.Find("RoomRoot/Intermediate2/Glod/Label").GetComponent<UILabel>().text = GameDefine.MidMin / 10000 + "万-" + GameDefine.MidMax / 10000 + "万";
        right.transform.Find("RoomRoot/Senior3/Glod/Label").GetComponent<UILabel>().text = (GameDefine.HghMin / 10000) + "万以上";
        right.transform.Find("RoomRoot/InitialChangeTree4/Glod/Label").GetComponent<UILabel>().text = GameDefine.LowMin + "-" + GameDefine.LowMax / 10000 + "万";
        right.transform.Find("RoomRoot/IntermediateChangeTree5/Glod/Label").GetComponent<UILabel>().text = GameDefine.MidMin / 10000 + "万-" + GameDefine.MidMax / 10000 + "万";
        right.transform.Find("RoomRoot/SeniorChangeTree6/Glod/Label").GetComponent<UILabel>().text = (GameDefine.HghMin / 10000) + "万以上";

    }
    void Update()
    {
        
    }
    /// <summary>
    /// 解锁
    /// </summary>
    void UnlockInit()
    {
        // Assigning onClick replaces any earlier handler, so running this on every enable does not
        // stack calls.
        UIEventListener.Get(right.transform.Find("RoomRoot/Intermediate2").gameObject).onClick = this.OnGoStart;
        UIEventListener.Get(right.transform.Find("RoomRoot/Senior3").gameObject).onClick = this.OnGoStart;
        UIEventListener.Get(right.transform.Find("RoomRoot/IntermediateChangeTree5").gameObject).onClick = this.OnGoStart;
        UIEventListener.Get(right.transform.Find("RoomRoot/SeniorChangeTree6").gameObject).onClick = this.OnGoStart;
    }

    void GoUnlock(GameObject go)
    {
       
    }
}
