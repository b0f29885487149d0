/*
 * Runs a prize wheel with eight sectors. A click on the free button spends one stored draw, and
 * Roll picks a prize by weight and spins the wheel tween. When the tween finishes, its callback
 * DisplayLGD sets stop; Update turns that into LGD, waits about 1.2 seconds, then calls Display,
 * which opens the reward popup and re-enables the button. Draws are held in GameSave.FreeLuckDraw,
 * and each successful video ad adds one. The prize amount is added to GameSave.WinPoint as soon as
 * the spin starts.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class UI_Luckdraw : UIBase
{
    public GameObject otherArea;
    public GameObject escButton;
    public GameObject freerotate;
    public GameObject zhongle;
    public GameObject Deng;
    public GameObject Guang;
    public GameObject GangHuan;
    public GameObject ZZGuang;
    public GameObject freeVideo;//免费的视频按钮，点击添加次数
    public GameObject[] GH;
    /// <summary>
    /// Last prize name chosen by Roll; it is only used to build Roll's return text.
    /// </summary>
    private string result = string.Empty;
    float Angles;
    public TweenRotation roll;
    /// <summary>
    /// Inspector list of prizes. Start reads the first eight entries, and entry i gives sector i
    /// its label, icon and weight, so at least eight are needed.
    /// </summary>
    public Config[] configs;
    [Serializable]
    public class Config
    {
        public int money;
        public string icon = string.Empty;
        public int weigth = 1;
    }
    /// <summary>
    /// The eight sectors built in Start from configs, kept in the order Roll tests them.
    /// </summary>
    List<Prize> allItems;
    Prize current;
    /// <summary>
    /// Set when the wheel tween finishes; Update consumes it on the next frame.
    /// </summary>
    bool stop;
    /// <summary>
    /// True while Update counts the pause before the reward popup opens.
    /// </summary>
    private bool LGD;
    /// <summary>
    /// Seconds elapsed in that pause; reset to 0 when the popup opens.
    /// </summary>
    private float time;
    /// <summary>
    /// Shows the current count first. With a draw left, it spends the draw and starts a spin; with
    /// none, it opens a warning whose OK button offers a video ad for one more draw.
    /// </summary>
    void OnLuckdraw(GameObject go)
    {
        GameObject.Find("UILuckdraw/Luck/TiShi/chance/ChiShu").GetComponent<UILabel>().text = GameSave.FreeLuckDraw.ToString();
        if (GameSave.FreeLuckDraw>0)
        {
            zhongle.SetActive(false);
            transform.Find("Luck/draw/Zhao").gameObject.SetActive(false);
            Debug.Log(GameSave.FreeLuckDraw);
            // The free button's collider stays off until Display runs, so a second click cannot
            // start another spin mid-animation.
            GameObject.Find("UILuckdraw/Luck/draw/free").transform.gameObject.GetComponent<BoxCollider>().enabled = false;
            GameSave.FreeLuckDraw--;
            GameObject.Find("UILuckdraw/Luck/TiShi/chance/ChiShu").GetComponent<UILabel>().text = GameSave.FreeLuckDraw.ToString();
            // Both rotations are zeroed first because Roll turns them with relative Rotate calls;
            // without this, the angles would add up across draws.
            zhongle.transform.localEulerAngles = new Vector3(0, 0, 0);
            GangHuan.transform.localEulerAngles = new Vector3(0, 0, 0);
            GangHuan.transform.Find("left").GetComponent<UISprite>().fillAmount = 0;
            GangHuan.transform.Find("right").GetComponent<UISprite>().fillAmount = 0;
            Debug.Log("开始抽奖");
            Roll();
        }
        else
        {
            var warning = UIMgr.Instance().OpenUi("UI_Warning").GetComponent<UI_Warning>();
            warning.onOK = () =>
          {
              Debug.Log("已经关闭warning");
              // Clearing onOK before the ad starts keeps a later OK on the same warning from
              // launching another ad.
              warning.onOK = null;
              AndroidSDK.Instance.CAll_ShowVideoAd(VideoWarnSucc, 0);
          };
            warning.Show("没有抽奖次数\n胡牌时有机会获得抽奖次数！", "次数+1", "确定");
        }
    }
    /// <summary>
    /// Ad callback from the warning path; only a successful view adds a draw and refreshes the
    /// count.
    /// </summary>
    void VideoWarnSucc(bool succ)
    {
        if (succ)
        {
            GameSave.FreeLuckDraw++;
            GameObject.Find("UILuckdraw/Luck/TiShi/chance/ChiShu").GetComponent<UILabel>().text = GameSave.FreeLuckDraw.ToString();
        }
    }
    void OnEnable()
    {
        // Each time the panel is shown, this replays its opening scale tween and hides the result
        // highlights from any earlier draw.
        transform.Find("Luck").GetComponent<TweenScale>().ResetToBeginning();
        transform.Find("Luck").GetComponent<TweenScale>().PlayForward();
        ZZGuang.gameObject.SetActive(false);
        GangHuan.gameObject.SetActive(false);
        transform.Find("Luck/draw/Zhao").gameObject.SetActive(false);
        if (UIMgr.Instance().IsOpened("UILobby"))
        {
        }
        transform.Find("Luck/TiShi/chance/ChiShu").GetComponent<UILabel>().text = GameSave.FreeLuckDraw.ToString();
    }
    void Start()
    {
        zhongle.gameObject.SetActive(false);
        transform.Find("Luck/draw/Zhao").gameObject.SetActive(false);
        GameObject.Find("UILuckdraw/Luck/TiShi/chance/ChiShu").GetComponent<UILabel>().text = GameSave.FreeLuckDraw.ToString();
        // Fills the labels and icons for sectors 1 to 8 from configs[0] to configs[7].
        for (int i = 1; i < 9; i++)
        {
            GameObject.Find("UILuckdraw/Luck/draw/free/JiangXiang/JiangPin" + i + "/Sprite").GetComponent<UISprite>().spriteName = configs[i - 1].icon;
            GameObject.Find("UILuckdraw/Luck/draw/free/JPBQ/JB/JiangPin" + i).GetComponent<UILabel>().text = configs[i - 1].money.ToString();
        }
        UIEventListener.Get(GameObject.Find("UILuckdraw/Luck/draw/free").transform.gameObject).onClick = this.OnLuckdraw;
        // Sector i covers 45 degrees centred on 45*i and keeps its index i; Tag is only used to
        // turn the highlight objects in Roll.
        allItems = new List<Prize> {
            { new Prize (configs[0].money.ToString(),configs[0].weigth,-22.5f,22.5f,0,0)},
            { new Prize (configs[1].money.ToString(),configs[1].weigth,22.5f,67.5f,-1,1)},
            { new Prize (configs[2].money.ToString(),configs[2].weigth,67.5f,112.5f,-2,2)},
            { new Prize (configs[3].money.ToString(),configs[3].weigth,112.5f,157.5f,-3,3) },
            { new Prize (configs[4].money.ToString(),configs[4].weigth,157.5f,202.5f,4,4)},
            { new Prize (configs[5].money.ToString(),configs[5].weigth,202.5f,247.5f,3,5)},
            { new Prize (configs[6].money.ToString(),configs[6].weigth,247.5f,292.5f,2,6) },
            { new Prize (configs[7].money.ToString(),configs[7].weigth,292.5f,337.5f,1,7) }
        };
        UIEventListener.Get(otherArea.gameObject).onClick = OnExit;
        UIEventListener.Get(escButton.gameObject).onClick = OnExit;
        UIEventListener.Get(freeVideo).onClick = ShowVideoAddCount;
        // Ties the end of each wheel spin to DisplayLGD, which starts the result sequence.
        EventDelegate.Add(roll.onFinished, DisplayLGD);
        
    }

    /// <summary>
    /// 视频获取总数
    /// </summary>
    /// <param name="go"></param>
    public void ShowVideoAddCount(GameObject go)
    {
        // Requests a video ad; VideoFreeTimesSucc adds one draw if it succeeds.
        AndroidSDK.Instance.CAll_ShowVideoAd(VideoFreeTimesSucc, 0);
    }

    //视频返回RESULT
    void VideoFreeTimesSucc(bool succ)
    {
        if (succ)
        {
            GameSave.FreeLuckDraw++;
            GameObject.Find("UILuckdraw/Luck/TiShi/chance/ChiShu").GetComponent<UILabel>().text = GameSave.FreeLuckDraw.ToString();
        }
    }
    /// <summary>
    /// One wheel sector. ItemName is the prize amount as text, Weight is its relative chance and
    /// Index is its position on the wheel.
    /// </summary>
    private class Prize
    {
        public Prize(string name, float weight, float minAngle, float maxAngle, int tag,int index)
        {
            ItemName = name;
            Weight = weight;
            MinAngle = minAngle;
            MaxAngle = maxAngle;
            Tag = tag;
            Index = index;

        }

        public string ItemName { get; set; }
        public float Weight { get; set; }
        public float MaxAngle { get; set; }
        public float MinAngle { get; set; }
        public int Tag { get; set; }
        public int Index { get; set; }
    }
    /// <summary>
    /// 退出
    /// </summary>
    /// <param name="go"></param>
    public void OnExit(GameObject go)
    {
        // Clicks routed here from any other object do nothing.
        if (go == otherArea || go == escButton)
        {
            CloseThis();
        }
    }
    private void CloseThis()
    {
        // The lobby re-reads player data so it shows the points won here.
        if (UIMgr.Instance().IsOpened("UILobby"))
        {
            UIMgr.Instance().GetUI("UILobby").GetComponent<UILobby>().InitPlayerDate();
        }
        gameObject.SetActive(false);

        zhongle.SetActive(false);
    }
    private string Roll()
    {
        ZZGuang.gameObject.SetActive(true);
        // Starts as the sum of all config weights, then shrinks by each skipped sector's weight so
        // the remaining sectors keep their relative chances.
        float maxChance = 0;
        for (int i = 0; i < configs.Length; i++)
        {
            maxChance += configs[i].weigth;
        }
        foreach (Prize item in allItems)
        {

            // A sector is picked when a draw in 0..remaining lands at or under its weight. With
            // eight weights of 1, the first has a 1-in-8 chance, the next (after a miss) 1-in-7,
            // and the last is reached with remaining 1 and is always taken.
            float pick = UnityEngine.Random.Range(0, maxChance);
            if (pick <= item.Weight)
            {

                result = item.ItemName;
               
                float sectorAngle = 45 * item.Index;
                // Random.Range with ints excludes the upper bound, so the wheel makes 5 or 6 full
                // turns before stopping on the sector. For example, Index 2 with 5 turns gives
                // 1890 degrees and a target z of -1890.
                Angles = UnityEngine.Random.Range(5, 7) * 360 + sectorAngle;
                roll.from = roll.transform.localEulerAngles;
                roll.to = -Vector3.forward * Angles;

                // Spin time varies between 2 and 3 seconds.
                roll.duration = 2 + UnityEngine.Random.value * 1;
                roll.ResetToBeginning();
                roll.PlayForward();
                // Turns the ring highlight by 45*(Tag-4) for positive tags and 45*(Tag+4)
                // otherwise; Tag -2 gives 90 degrees, Tag 3 gives -45 and Tag 0 gives 180.
                if (item.Tag > 0)
                {
                    GangHuan.transform.Rotate(new Vector3(0, 0, 45 * (item.Tag-4)));
                }else
                {
                    GangHuan.transform.Rotate(new Vector3(0, 0, 45 * (item.Tag+4)));
                }
                zhongle.transform.Rotate(new Vector3(0, 0, 45 * item.Tag));
                Debug.Log(item.Tag);
                current = item;
                // Points are credited here, before the spin animation ends. ItemName always came
                // from an int, so the parse succeeds.
                GameSave.WinPoint = GameSave.WinPoint + int.Parse(item.ItemName);
                break;
            }
            else
            {
                maxChance = maxChance - item.Weight;
            }
        }
        return "抽奖结果为:" + result;
    }
    /// <summary>
    /// Called when the wheel tween finishes. It swaps the spinning glow for the prize marker,
    /// replays every tween on the GH objects and shows the Zhao overlay.
    /// </summary>
    public void DisplayLGD()
    {
        ZZGuang.gameObject.SetActive(false);
        zhongle.SetActive(true);
        foreach (var item in GH)
        {
            foreach (var tween in item.gameObject.GetComponents<UITweener>())
            {
                tween.ResetToBeginning();
                tween.PlayForward();
            }
        }
        transform.Find("Luck/draw/Zhao").gameObject.SetActive(true);
        // DisplayLGD does not open the popup itself; Update picks this flag up on the next frame
        // to start the pause.
        stop = true;
        

    }
    /// <summary>
    /// Ends a draw. It refreshes the lobby, shows the won amount and the icon from configs at
    /// current.Index, then unlocks the free button and hides the result highlights.
    /// </summary>
    public void Display()
    {
        
        UIMgr.Instance().GetUI("UILobby").GetComponent<UILobby>().InitPlayerDate();
        var gongXi = UIMgr.Instance().OpenUi("UIGongXiHuoDe").GetComponent<UI_GongXiHuoDe>();
        gongXi.Clean();
        gongXi.ShowItems(string.Empty, current.ItemName, configs[current.Index].icon);
        GameObject.Find("UILuckdraw/Luck/draw/free").transform.gameObject.GetComponent<BoxCollider>().enabled = true;
        HidePrize();
    }
    void Update()
    {
        
        if (stop)
        {
            GangHuan.gameObject.SetActive(true);
            stop = false;
            LGD = true;
            

        }
        if (LGD)
        {
            // Frames accumulate until about 1.2 seconds have passed, so the result stays on screen
            // that long before Display.
            if (time < 1.2)
            {
                time = time + Time.deltaTime;

            }
            else
            {
                time = 0;
                LGD = false;
                Display();
            }
        }
    }
    void HidePrize()
    {
        GangHuan.gameObject.SetActive(false);
        transform.Find("Luck/draw/Zhao").gameObject.SetActive(false);
        zhongle.SetActive(false);
    }
}
