/*
 * Lobby state of the app machine. OpenUI applies any early-exit penalty left from a match and
 * opens the lobby UI, whose buttons call the Play methods and LoadRoom. LoadRoom stores the chosen
 * base mode and opens the room list. Picking a room calls StartTheGame, which resolves mode and
 * tier and checks the saved balance against that tier's limits. It then either sets betLevel and
 * calls ChangeState or shows a dialog. NextState then builds StateGameXZ or StateGameXL with the
 * chosen betLevel.
 */
using UnityEngine;

public class StateLobby : IState
{
    StateMachine MyStateMachine;

    GameObject uiControl, room;
    /// <summary>
    /// Mode and tier chosen in the lobby. NextState reads both, so they must be set before
    /// ChangeState runs.
    /// </summary>
    GameModel playerSelect;
    int betLevel;

    public StateLobby() { }

    IState IState.NextState
    {
        get
        {
            switch (playerSelect)
            {
                case GameModel.XueZhan:
                case GameModel.XueZhanChange3:
                    return new StateGameXZ(betLevel , playerSelect);
                case GameModel.XueLiu:
                case GameModel.XueLiuChange3:
                    return new StateGameXL(betLevel , playerSelect);
                default:
                    // Any other mode yields no next state.
                    return null;
            }            
        }
    }

    public void EnterState(StateMachine stateMachine)
    {
        MyStateMachine = stateMachine;
        Debug.Log("StateLobby------------111");
        OpenUI();
    }

    public void EnterState(IState lastState, StateMachine stateMachine)
    {
        MyStateMachine = stateMachine;
        Debug.Log("StateLobby------------222");
        OpenUI();
    }

    /// <summary>
    /// 打开主界面UI
    /// </summary>
    public void OpenUI()
    {
        // A NeedPay left set by a match exit is charged here once, then cleared. Example: WinPoint
        // 10000 and NeedPay 2500 leave 7500.
        if (GameSave.NeedPay > 0)
        {
            GameSave.WinPoint -= GameSave.NeedPay;
        }
        GameSave.NeedPay = 0;
        uiControl = UIMgr.Instance().OpenUi("UILobby");
        uiControl.GetComponent<UILobby>().SetState(this);
    }
    public void PlaySetting()
    {
        UIMgr.Instance().OpenUi("UIGameSetting");
    }
    public void PlaySign()
    {
        UIMgr.Instance().OpenUi("UIGameSign");
    }
    public void PlayLucky()
    {
        UIMgr.Instance().OpenUi("UILuckdraw");
    }
    public void PlayRecharge()
    {
        UIMgr.Instance().OpenUi("UIRecharge");
    }
    public void PlayFirstrecharge()
    {
        UIMgr.Instance().OpenUi("UI_Firstrecharge");
    }
    public void PlayWeal()
    {
        UIMgr.Instance().OpenUi("UI_Weal");
    }

    /// <summary>
    /// Always starts from the base mode; StartTheGame switches to the swap-three variant when the
    /// room number is above 3. The room UI's Startgame delegate goes to StartTheGame and its Back
    /// handler to BackUILobby.
    /// </summary>
    public void LoadRoom(bool xueliu)
    {
        if (xueliu)
        {
            playerSelect = GameModel.XueLiu;
            UI_GameResult.Model = GameModel.XueLiu;
        }
        else
        {
            playerSelect = GameModel.XueZhan;
            UI_GameResult.Model = GameModel.XueZhan;
        }
        room = UIMgr.Instance().OpenUi("UI_Room");
        room.GetComponent<UI_Room>().Startgame = new UI_Room.StartGame(StartTheGame);
        room.GetComponent<UI_Room>().Back = () => BackUILobby(uiControl.GetComponent<UILobby>());
    }
    public void OpenWinXin()
    {
        UIMgr.Instance().OpenUi("UIGameSign");
    }
    /// <summary>
    /// 从房间界面返回大厅
    /// </summary>
    /// <param name="uilobby"></param>
    public void BackUILobby(UILobby uilobby)
    {
        uilobby.ChooseRoom(false);
        uilobby.UpPlayForward();
        uilobby.OpenStartCoroutine(false);
        // The room UI is only hidden here; ExitState closes it together with the lobby.
        room.SetActive(false);
    }
    /// <summary>
    /// roomNumber 0 picks a tier automatically, 1 to 3 pick low, mid or high in the base mode, and
    /// 4 to 6 pick the same tiers in the swap-three variant. Example: 5 with XueLiu switches to
    /// XueLiuChange3 and continues as tier 2.
    /// </summary>
    private void StartTheGame(int roomNumber)
    {
        //血战血流换三张
        if(roomNumber>3)
        {
            if(playerSelect==GameModel.XueLiu)
            {
                playerSelect = GameModel.XueLiuChange3;
                UI_GameResult.Model = GameModel.XueLiuChange3;
            }
            else if (playerSelect == GameModel.XueZhan)
            {
                playerSelect = GameModel.XueZhanChange3;
                UI_GameResult.Model= GameModel.XueZhanChange3;
            }
            roomNumber -= 3;
        }
        else if (roomNumber > 0)
        {
            // playerSelect persists between calls, so choosing a plain room after a swap-three
            // room must switch back to the base mode.
            if (playerSelect == GameModel.XueLiuChange3)
            {
                playerSelect = GameModel.XueLiu;
                UI_GameResult.Model = GameModel.XueLiu;
            }
            else if (playerSelect == GameModel.XueZhanChange3)
            {
                playerSelect = GameModel.XueZhan;
                UI_GameResult.Model = GameModel.XueZhan;
            }
        }

        // After the adjustment, any value other than 0 to 3 matches no case and nothing happens.
        switch (roomNumber)
        {
            case 0:
                // Auto mode picks the highest tier whose minimum the balance meets. It adds 3 when
                // the current mode is a swap-three variant, so the recursive call keeps that
                // variant. Example: a balance of at least MidMin but below HghMin in
                // XueZhanChange3 recurses with 5.
                int autoRoom = 0;
                //自动进入场次
                
                if (GameSave.WinPoint >= GameDefine.HghMin)
                {
                    autoRoom = 3;
                    if(playerSelect==GameModel.XueZhanChange3 || playerSelect == GameModel.XueLiuChange3)
                    {
                        autoRoom += 3;
                    }
                    StartTheGame(autoRoom);
                }
                else if (GameSave.WinPoint >= GameDefine.MidMin)
                {
                    autoRoom = 2;
                    if (playerSelect == GameModel.XueZhanChange3 || playerSelect == GameModel.XueLiuChange3)
                    {
                        autoRoom += 3;
                    }
                    StartTheGame(autoRoom);
                }
                else if (GameSave.WinPoint >= GameDefine.LowMin)
                {
                    autoRoom = 1;
                    if (playerSelect == GameModel.XueZhanChange3 || playerSelect == GameModel.XueLiuChange3)
                    {
                        autoRoom += 3;
                    }
                    StartTheGame(autoRoom);
                }
                else
                {
                   
                    // No tier is entered, so Levels is set to None before the low-balance dialog.
                    UI_GameResult.Levels = GameLevel.None;
              
                    ToolTip(GameDefine.LowMin);
                }

                break;
            case 1:
                // Tier 1 requires LowMin <= balance <= LowMax.
                if (IsCan(GameDefine.LowMin))
                {
                    betLevel = 0;
                    if (IsCanHight(GameDefine.LowMax))
                    {
                       
                        if(playerSelect== GameModel.XueLiuChange3||playerSelect== GameModel.XueZhanChange3)
                        {
                            UI_GameResult.Levels = GameLevel.Low;
                        }
                        else
                        {
                            UI_GameResult.Levels = GameLevel.Low;
                        }
                        // This NextState is the class's private method, not the IState property;
                        // it passes this state to ChangeState.
                        NextState();
                    }
                    else
                    {
                        ToolTipHight(GameDefine.LowMax);
                    }
                }
                else
                {
                    ToolTip(GameDefine.LowMin);
                }            
            break;
            case 2:
                // Tier 2 requires MidMin <= balance <= MidMax, and betLevel 1 is set only when
                // both hold.
                if (IsCan(GameDefine.MidMin))
                {
                    if (IsCanHight(GameDefine.MidMax))
                    {
                        betLevel = 1;
                        if (playerSelect == GameModel.XueLiuChange3 || playerSelect == GameModel.XueZhanChange3)
                        {
                            UI_GameResult.Levels = GameLevel.Mid;
                        }
                        else
                        {
                            UI_GameResult.Levels = GameLevel.Mid;
                        }
                        NextState();
                    }
                    else
                    {
                        ToolTipHight(GameDefine.MidMax);
                    }
                }
                else
                {
                    ToolTip(GameDefine.MidMin);
                }         
            break;
            case 3:
                // Tier 3 checks only the minimum, so any balance from HghMin up enters with
                // betLevel 2.
                if (IsCan(GameDefine.HghMin))
                {
                   
                    betLevel = 2;
                    if (playerSelect == GameModel.XueLiuChange3 || playerSelect == GameModel.XueZhanChange3)
                    {
                        UI_GameResult.Levels = GameLevel.Hgh;
                    }
                    else
                    {
                        UI_GameResult.Levels = GameLevel.Hgh;
                    }
                    NextState();
                }
                else
                {
                    ToolTip(GameDefine.HghMin);
                }         
            break;
        }
    }
    /// <summary>
    /// 当玩家金币不足时，弹出对话框（救济或者充值）
    /// </summary>
    /// <param name="money"></param>
    private void ToolTip(int money)
    {
        // The dialog depends on the saved balance against LowMin; money only fills the message.
        // Below LowMin, the single button, wired to onClose, grants relief. Otherwise onOK retries
        // with auto selection and onClose opens recharge.
        if (GameSave.WinPoint < GameDefine.LowMin) {
            GameObject Warning = UIMgr.Instance().OpenUi("UI_Warning");
            Warning.GetComponent<UI_Warning>().Show("您当前金币不足" + money.ToString() + ",\n无法进入该房间", "领救济");
            //将当前界面上的关闭按钮用领救济的功能覆盖
            Warning.GetComponent<UI_Warning>().onClose = () =>
            {
                //领救济功能在此处实现
                if (GameSave.RellieveTime <= 2)
                {
                    ShowADDRelieveMoney();
                }
                else
                {
                    ShowADDRelieveMoney();
                }

                Warning.SetActive(false);
            };
        }
        else {
            GameObject Warning = UIMgr.Instance().OpenUi("UI_Warning");
            Warning.GetComponent<UI_Warning>().Show("您当前金币不足" + money.ToString() + ",\n无法进入该房间", "快速开始", "去充值");
            Warning.GetComponent<UI_Warning>().onOK = () =>
            {
                StartTheGame(0);
                Warning.SetActive(false);
            };
            Warning.GetComponent<UI_Warning>().onClose = () =>
            {
                PlayRecharge();
                Warning.SetActive(false);
            };
        }

    }
    /// <summary>
    /// 显示赠送4000金币框
    /// </summary>
    private void ShowADDRelieveMoney()
    {
        // Adds a fixed 4000 to the saved balance, shows the reward popup, counts the grant in
        // RellieveTime and calls the lobby's InitPlayerDate.
        GameSave.WinPoint += 4000;
        UI_GongXiHuoDe ui = UIMgr.Instance().OpenUi("UIGongXiHuoDe").GetComponent<UI_GongXiHuoDe>();
        ui.Clean();
        ui.ShowItems("", "4000", GameDefine.Gold_ICON[0]);
        GameSave.RellieveTime++;
        UIMgr.Instance().GetUI("UILobby").GetComponent<UILobby>().InitPlayerDate();
    }

    /// <summary>
    /// 金币不足玩家进入房间弹出的弹窗
    /// </summary>
    /// <param name="money"></param>
    private void ToolTip2(int money)

    {
        // Same low-balance message as ToolTip, but only the second button, wired to onClose, has
        // an action: it opens recharge.
        GameObject Warning = UIMgr.Instance().OpenUi("UI_Warning");
        Warning.GetComponent<UI_Warning>().Show("您当前金币不足" + money.ToString() + ",\n无法进入该房间", "确定", "去充值");
        Warning.GetComponent<UI_Warning>().onClose = () =>
        {
            PlayRecharge();
            Warning.SetActive(false);
        };

    }
    /// <summary>
    /// 玩家金币高于某等级场次进入此等级房间是弹窗提示
    /// </summary>
    /// <param name="money"></param>
    private void ToolTipHight(int money)
    {
        // Shown when the balance is above a tier's maximum.
        GameObject go = UIMgr.Instance().OpenUi("UI_PopUp");
        go.GetComponent<UI_PopUp>().ShowLabel("您当前金币大于" + money.ToString() + "无法进入该房间!");

    }
    /// <summary>
    /// 判断玩家金币是否达到该房间的最低金币
    /// </summary>
    /// <param name="min"></param>
    /// <returns></returns>
    private bool IsCan(int min)
    {
        // Inclusive: a balance equal to min passes.
        if (GameSave.WinPoint >= min)
            return true;
            return false;
    }
    /// <summary>
    /// 判断玩家金币是否未超过该房间的最高金币
    /// </summary>
    /// <param name="max"></param>
    /// <returns></returns>
    private bool IsCanHight(int max)
    {
        // Also inclusive: a balance equal to max still passes, and only a larger one fails.
        if (GameSave.WinPoint > max)
            return false;
        return true;
    }
    /// <summary>
    /// 进入下一个状态
    /// </summary>
    private void NextState()
    {
        MyStateMachine.ChangeState(this);
    }
    public void ExitState()
    {
        // Closes both the lobby and the room UI, including a room UI that BackUILobby only hid.
        UIMgr.Instance().CloseUi("UILobby");
        UIMgr.Instance().CloseUi("UI_Room");
    }
    public void UpdateState()
    { }
}
