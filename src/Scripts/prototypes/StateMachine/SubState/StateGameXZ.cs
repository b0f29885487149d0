/*
 * Match state that StateLobby creates for the XueZhan modes. Entering, updating and exiting work
 * the same way as in StateGameXL. Only GoBlackLobby differs, in when it warns about the early-exit
 * penalty.
 */
using UnityEngine;

public class StateGameXZ : IState , IGameBtnClick
{
    private StateMachine myMachine;

    private GameStateMachine m_GameMachine;
    private GameObject m_uiRoot;

    int gameBetLevel;//游戏场次等级
    GameModel nowMod;//要进行游戏的类型

    public StateGameXZ(int betLevel, GameModel nowGameMod)
    {
        gameBetLevel = betLevel;
        nowMod = nowGameMod;
    }
    IState IState.NextState
    {
        get
        {
            return new StateLobby();
        }
    }
    public void EnterState(StateMachine stateMachine)
    {
        myMachine = stateMachine;
        OpenUIAndScene();
    }
    public void EnterState(IState lastState, StateMachine stateMachine)
    {
        myMachine = stateMachine;
        OpenUIAndScene();
    }

    public void OpenUIAndScene()
    {
        Debug.Log("进入游戏状态------------血战麻将");
        m_uiRoot = UIMgr.Instance().OpenUi("UIGame");
        m_uiRoot.GetComponent<UIGame>().SetGameStated(this);
        m_GameMachine = new GameStateMachine(m_uiRoot, new GameInfo(nowMod, gameBetLevel));
        m_uiRoot.transform.Find("Common").gameObject.SetActive(true);
    }
    public void GoBlackLobby()
    {
        Debug.Log("返回主界面");
        if (GameSave.NeedPay > 0)
        {
            // The warning is skipped only when seat 0 has won and has no points left. In every
            // other case with NeedPay pending the player must confirm, and confirming leaves
            // NeedPay for StateLobby.OpenUI to deduct.
            if (!m_GameMachine.gameInfo.playerInfos[0].win || m_GameMachine.gameInfo.playerInfos[0].WinPoint > 0)
            {
                //退出时弹出输分框
                GameObject go = UIMgr.Instance().OpenUi("UI_Warning");
                UI_Warning ui = go.GetComponent<UI_Warning>();
                //触发点击“退出”事件，退出到大厅
                ui.onOK = () =>
                {
                    myMachine.ChangeState(this);
                };
                ui.Show("对战中退出会受到金币惩罚！\n是否继续？", "退出", "取消");
                return;
            }
        }
        // Reached when no penalty applies. Clearing NeedPay means the lobby charges nothing.
        GameSave.NeedPay = 0;
        myMachine.ChangeState(this);


    }
    public void ExitState()
    {
        UIMgr.Instance().CloseUi("UIGame");
        UIMgr.Instance().CloseUi("UI_GameResult");
        UIMgr.Instance().CloseUi("UI_Effect_kaiju");
        
    }
    public void UpdateState()
    {
        m_GameMachine.Update();
    }
}
