/*
 * Prepares the table and gates entry by coins. InitState resets the start UI, labels the mode and
 * bet, offers relief coins when the saved balance is below 1000, and wires the start button.
 * Pressing start maps the bet to its tier minimum. A balance that reaches the minimum plays the
 * opening effect and moves on to GamePutTiles. A lower balance opens a popup whose back action
 * exits the game.
 */
using UnityEngine;
using System;

/// <summary>
/// 初始化场景及开始游戏阶段
/// </summary>
public class GameStart : GameStateBase
{
    /// <summary>
    /// While true, the tier minimum is enforced on start; when false the check is skipped and the
    /// game starts anyway.
    /// </summary>
    bool isEnoughMoney = true;
    public GameStart()
    {

    }

    public override IState NextState
    {
        // Every read creates a new GamePutTiles.
        get { return new GamePutTiles(); }
    }

    public override void InitState()
    {
        /*******************初始化为第一次满足开局的条件*/
        isEnoughMoney = true;
        UIControl.PlayerList.SetActive(false);
        UIControl.btn_StartGame.gameObject.SetActive(true);
        SceneControl.Init();

        #region 设置游戏类型提示框
        // A mode not listed here leaves the name label unchanged.
        switch (myMachine.gameInfo.GameModel)
        {
            case GameModel.XueLiu:
                UIControl.SetGameName("血流麻将", myMachine.gameInfo.Bet.ToString());
                break;
            case GameModel.XueLiuChange3:
                UIControl.SetGameName("血流麻将-换三张", myMachine.gameInfo.Bet.ToString());
                break;
            case GameModel.XueZhan:
                UIControl.SetGameName("血战麻将", myMachine.gameInfo.Bet.ToString());
                break;
            case GameModel.XueZhanChange3:
                UIControl.SetGameName("血战麻将-换三张", myMachine.gameInfo.Bet.ToString());
                break;
        }
        #endregion
        Debug.Log(" 我的积分是 " + myMachine.gameInfo.playerInfos[0].WinPoint);
        Debug.Log(" 我里面保存的金币是 " + GameSave.WinPoint);
        /*******************输出当前底分*/
        Debug.Log(" 我的底分是" + myMachine.gameInfo.Bet);

        /*******************检查金币是否足够达到可玩*/
        if (GameSave.WinPoint < 1000L)
        {
            Debug.Log("现在我的金币数小于1000了");
            // The relief claim is wired to onClose; onOK exits the game instead.
            UI_Warning ui_warning = UIMgr.Instance().OpenUi("UI_Warning").GetComponent<UI_Warning>();
            ui_warning.Show("您的金币不足1000!\n  是否领取救济金?", "领取");
            ui_warning.onClose = () =>//领取救济金
            {
                ui_warning.gameObject.SetActive(false);
                Debug.Log(GameSave.RellieveDay+"   "+ GameSave.RellieveTime.ToString()+"次");
                // Claims reset after 12 hours: a reset 13 hours ago sets RellieveDay to now and
                // the count to 0. The next three claims (counts 0, 1, 2) are free, and from the
                // fourth a rewarded video must succeed first.
                TimeSpan span = (System.DateTime.Now - GameSave.RellieveDay);
                Debug.Log("时间间隔" + span.Hours);
                if (span.TotalHours >= 12)/*距上次领取金币超过12小时*/
                {
                    GameSave.RellieveDay = System.DateTime.Now;
                    GameSave.RellieveTime = 0;
                }
                if (GameSave.RellieveTime <= 2)/*领取次数小于3次*/
                {
                    ShowADDRelieveMoney();

                }
                else /*大于3次 */
                {
                    AndroidSDK.Instance.CAll_ShowVideoAd(succ => { if (succ) ShowADDRelieveMoney(); }, 0);
                }
            };
            ui_warning.onOK = () =>
            {
                ui_warning.gameObject.SetActive(false);
                UIMgr.Instance().GetUI("UIGame").GetComponent<UIGame>().OnExitClick(null);
            };
        }

        UIEventListener.Get(UIControl.btn_StartGame.gameObject).onClick = OnStart;
    }



    /// <summary>
    /// 领取救济
    /// </summary>
    private void ShowADDRelieveMoney()
    {
        // Adds 4000 to seat 0's WinPoint and counts the claim, then refreshes the lobby's player
        // data.
        myMachine.gameInfo.playerInfos[0].WinPoint += 4000;
        UI_GongXiHuoDe rewardUI = UIMgr.Instance().OpenUi("UIGongXiHuoDe").GetComponent<UI_GongXiHuoDe>();
        rewardUI.Clean();
        rewardUI.ShowItems(string.Empty, "4000", GameDefine.Gold_ICON[0]);
        GameSave.RellieveTime++;

        UIMgr.Instance().GetUI("UILobby").GetComponent<UILobby>().InitPlayerDate();
    }

    void OnStart(GameObject obj)
    {
        Debug.Log("我是开始按钮的" + myMachine.gameInfo.Bet);
        // A bet matching none of the six tier values starts nothing, but the banner ad is still
        // requested.
        if (myMachine.gameInfo.Bet == GameDefine.LowNormal || myMachine.gameInfo.Bet == GameDefine.LowSanZhang)
        {
            Is_gold_enough(GameDefine.LowMin, GameSave.WinPoint);
        }
        else if (myMachine.gameInfo.Bet == GameDefine.MidNormal || myMachine.gameInfo.Bet == GameDefine.MidSanZhang)
        {
            Is_gold_enough(GameDefine.MidMin, GameSave.WinPoint);
        }
        else if (myMachine.gameInfo.Bet == GameDefine.HghNormal || myMachine.gameInfo.Bet == GameDefine.HghSanZhang)
        {
            Is_gold_enough(GameDefine.HghMin, GameSave.WinPoint);
        }
        AndroidSDK.Instance.CAll_ShowBannerAd();
    }

    void Is_gold_enough(int gold_threshold, long current_gold_coin)
    {
        /******************判断是否满足使用该底分进游戏的金币数量*/
        if (isEnoughMoney == true)
        {
            // The balance must reach the tier minimum: with a threshold of 5000, 4999 coins opens
            // the popup and 5000 starts the game.
            if (gold_threshold > current_gold_coin)
            {
                Debug.Log("我的金币比门槛金币少很多");
                UI_PopUp ui_popup = UIMgr.Instance().OpenUi("UI_PopUp").GetComponent<UI_PopUp>();
                ui_popup.ShowLabel("您当前的金币不足" + gold_threshold.ToString() + "\n无法进入该房间");
                ui_popup.back = () =>
                {
                    ui_popup.gameObject.SetActive(false);
                    UIMgr.Instance().GetUI("UIGame").GetComponent<UIGame>().OnExitClick(null);
                };
            }
            else
            {
                ChangeNextState();
            }
        }
        else
        {
            ChangeNextState();
        }
    }

    void One_Chance_To_Start()
    {

        isEnoughMoney = false;
        myMachine.gameInfo.playerInfos[0].WinPoint += 3000;
        UI_GongXiHuoDe rewardUI = UIMgr.Instance().OpenUi("UIGongXiHuoDe").GetComponent<UI_GongXiHuoDe>();
        rewardUI.Clean();
        rewardUI.ShowItems(string.Empty, "3000", GameDefine.Gold_ICON[0]);
    }

    void ChangeNextState()
    {

        // ChangeState runs only when the opening effect's callback fires, after OpenBtn has set up
        // the buttons for the bet.
        UIControl.OpenBtn(myMachine.gameInfo.Bet);

        UIControl.ShowEffectKaiJu(() =>
        {
            myMachine.ChangeState(this);
        });

    }

    public override void ExitState()
    {
        // Hides the start button that InitState showed.
        UIControl.btn_StartGame.gameObject.SetActive(false);
    }

    public override void UpdateState()
    {

    }

}
