/*
 * Settings panel with six on/off switches. Each switch child is named with its setting index;
 * InitSwitch maps those names to slots in GameSetting's SettingBool and draws their state, and a
 * click flips the slot and redraws it. While the game screen is open, the banner ad is removed
 * when this panel opens and shown again when it closes.
 */
using UnityEngine;

/// <summary>
/// 声音开关
/// </summary>
public class UI_SettingSwich : UIBase
{
    private GameObject sWitch_Music;
    private GameObject sWitch_Sound;
    private GameObject sWitch_Shake;
    private GameObject sWitch_Localism;
    private GameObject sWitch_ClickOnPlay;
    private GameObject sWitch_EnlargeBrand;
    /// <summary>
    /// Filled by index in InitSwitch, replacing any array set in the Inspector.
    /// </summary>
    public GameObject[] mSwitchs;
    public GameObject escButton;
    public GameObject otherArea;
    IGameSetting gameSetting;

    
    public void InitSwitch()
    {
        gameSetting = GameSetting.Instance;
        mSwitchs = new GameObject[6];


        foreach (BoxCollider item in transform.Find("Container/SwitchRoot").GetComponentsInChildren<BoxCollider>())
        {
            if (item != transform.Find("Container/SwitchRoot"))
            {
                UIEventListener.Get(item.gameObject).onClick = OnPlay;
                // Names look like "Switch3_x": the part before the first underscore, minus
                // "Switch", gives the index (here 3). That index must lie from 0 to 5 and within
                // SettingBool.
                string switchindex = item.gameObject.name.Split('_')[0]; ;
                switchindex = switchindex.Replace("Switch", string.Empty);
                Debug.Log(switchindex);
                int index = int.Parse(switchindex);
                mSwitchs[index] = item.gameObject;
                Switch(item.gameObject, gameSetting.SettingBool[index]);
            }
        }
    }

    //----------------------------------------------------------------------------
    void OnEnable()
    {
        // Rebuilding on each enable keeps the sprites in step with settings changed elsewhere.
        InitSwitch();
        transform.Find("Container").GetComponent<TweenScale>().ResetToBeginning();
        transform.Find("Container").GetComponent<TweenScale>().PlayForward();

        UIEventListener.Get(escButton.gameObject).onClick = OnExit;
        UIEventListener.Get(otherArea.gameObject).onClick = OnExit;
        UIEventListener.Get(transform.Find("Container/Help").gameObject).onClick = this.OpenHelp;
        if (UIMgr.Instance().IsOpened("UILobby"))
        {
        }
        if (UIMgr.Instance().IsOpened("UIGame"))
        {
            AndroidSDK.Instance.CAll_DestroyBannerAd();
        }
        
    }
    void OpenHelp(GameObject go)
    {
        UIMgr.Instance().OpenUi("UIGameHelp");
    }

    //----------------------------------------------------------------------------


    /// <summary>
    /// 退出
    /// </summary>
    /// <param name="go"></param>
    public void OnExit(GameObject go)
    {

        // Clicks from any other object are ignored.
        if (go == otherArea || go == escButton)
        {
            gameObject.SetActive(false);
            if (UIMgr.Instance().IsOpened("UIGame"))
            {
                AndroidSDK.Instance.CAll_ShowBannerAd();
                
            }
        }
    }

    /// <summary>
    /// 改变开关样式
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="state"></param>
    public void Switch(GameObject gameObject,bool state)
    {
        // Picks the on sprite for true and the off sprite for false.
        if (state)
        {
            gameObject.GetComponent<UISprite>().spriteName = "SheZhi_kai";
        }else
        {
            gameObject.GetComponent<UISprite>().spriteName = "SheZhi_guan";
        }
    }
    /// <summary>
    /// 开关播放
    /// </summary>
    /// <param name="go"></param>
    public void OnPlay(GameObject go)
    {
        // Parses the index the same way InitSwitch does, so the name format must match.
        string switchindex = go.name.Split('_')[0];
        switchindex = switchindex.Replace("Switch", string.Empty);
        int index = int.Parse(switchindex);

        bool[] settings = gameSetting.SettingBool;
        settings[index] = !settings[index];
        // The flipped array is written back through the SettingBool setter rather than left as an
        // in-place change.
        gameSetting.SettingBool = settings;
        Switch(go, gameSetting.SettingBool[index]);
        Debug.Log(go + switchindex + gameSetting.SettingBool[index]);

    }

}
