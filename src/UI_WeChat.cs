using UnityEngine;

public class UI_WeChat : MonoBehaviour {
	/// <summary>
	/// 关闭微信公众号
	/// </summary>
	public TweenScale tweener;

	public UILabel WeChatText;

	public UITexture myTexture;

	public UIInput input;

	public System.Action closeGameObject;

	public GameObject ReceiveAReward;
	public GameObject GoImmediately;
	public UILabel inputLabel;
	public GameObject close;

	private string sspath;

	void OnEnable()
	{
        if (UIMgr.Instance().IsOpened("UILobby"))
        {
        }
        // The tween is reset before playing, so it runs from its start on every enable.
        tweener.ResetToBeginning();
		tweener.PlayForward();
        inputLabel.text = "输入兑换码领取奖励";
        input.value=string.Empty;
    }
	void OnDisable()
	{
    }

    // Use this for initialization
    void Start () {
		UIEventListener.Get(close).onClick = OnClose;
		UIEventListener.Get(ReceiveAReward).onClick = GetReceiveAReward;
		UIEventListener.Get(GoImmediately).onClick = OnGoImmediately;
		// Without this onChange hook, inputText would not follow the field and the code check
		// would not see the user's text.
		EventDelegate.Add(input.onChange, OnChange);
	}

	void OnClose(GameObject go)
	{
        if (UIMgr.Instance().IsOpened("UILobby"))
        {
        }
        gameObject.SetActive(false);
        
    }
	/// <summary>
	/// 领取该份奖励
	/// </summary>
	/// <param name="go"></param>
#region  微信公众号兑换码
	private string tempNEW;
	private string inputText;
    private string duiHuanCode;
	void GetReceiveAReward(GameObject go)
	{
        if (duiHuanCode == inputText)
        {
            // IsGetWeekWeal is kept in GameSave, so once it is set, a correct code only shows the
            // already-claimed warning.
            if (!GameSave.IsGetWeekWeal)
            {
                GameSave.WinPoint += GameDefine.weiChetReward;
                GameSave.IsGetWeekWeal = true;
                UI_GongXiHuoDe temp = UIMgr.Instance().OpenUi("UIGongXiHuoDe").GetComponent<UI_GongXiHuoDe>();
                temp.Clean();
                temp.ShowItems(string.Empty, GameDefine.weiChetReward.ToString(), GameDefine.Gold_ICON[0]);
                UILobby temp1 = UIMgr.Instance().GetUI("UILobby").GetComponent<UILobby>();
                // Hides the badge on the lobby's WeChat button and updates its shown points to
                // match the new total.
                temp1.btn_WeiChet.transform.Find("Sign").gameObject.SetActive(false);
                temp1.OnChangeWinPoit();
                gameObject.SetActive(false);
            }
            else
            {
                UI_Warning temp = UIMgr.Instance().OpenUi("UI_Warning").GetComponent<UI_Warning>();
                temp.Show("您当前已经领取过奖励啦!","确定");
            }
        }
        else
        {
            UI_Warning temp = UIMgr.Instance().OpenUi("UI_Warning").GetComponent<UI_Warning>();
            temp.Show("您当前输入的兑换码有误!", "确定");
        }
    }



    /// <summary>
    /// 	前往微信
    /// </summary>
    /// <param name="go"></param>
    void OnGoImmediately(GameObject go)
    {
        Application.OpenURL("weixin://");
    }
#endregion
    public void OnChange()
    {
        inputText = input.value; 
    }

    // Update is called once per frame
    void Update () {
		
	}
}
