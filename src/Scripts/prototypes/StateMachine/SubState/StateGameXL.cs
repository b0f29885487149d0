/*
 * Match state that StateLobby creates for the XueLiu modes. Entering it opens UIGame, registers
 * this state with that UI, and builds a GameStateMachine with a new GameInfo for the stored mode
 * and bet level. UpdateState then drives that machine. GoBlackLobby leads back to StateLobby, and
 * ExitState closes the game UIs.
 */
using UnityEngine;

public class StateGameXL : IState, IGameBtnClick
{
    private StateMachine myMachine;

    private GameStateMachine m_GameMachine;
    private GameObject m_uiRoot;

    bool isBackToLobby;
    int gameBetLevel;
    GameModel nowMod;
    /// <summary>
    /// 游戏状态
    /// </summary>
    /// <param name="betLevel"> 游戏等级</param>
    /// <param name="nowModel">游戏麻将规则</param> 

    public StateGameXL(int betLevel,GameModel nowModel)
    {
        gameBetLevel = betLevel;
        nowMod = nowModel;
    }
    //下一个状态（返回大厅）
    IState IState.NextState
    {
        get
        {
            return new StateLobby();
        }
    }
    /// <summary>
    /// 进入游戏状态
    /// </summary>
    /// <param name="stateMachine"></param>
    public void EnterState(StateMachine stateMachine)
    {
        myMachine = stateMachine;
        OpenUIAndScene();
    }
    /// <summary>
    /// Both EnterState overloads do the same setup; lastState is ignored.
    /// </summary>
    public void EnterState(IState lastState, StateMachine stateMachine)
    {
        myMachine = stateMachine;
        OpenUIAndScene();
    }
    /// <summary>
    /// 加载游戏需要的UI和场景
    /// </summary>
    public void OpenUIAndScene()
    {
        Debug.Log("进入游戏状态--------------血流麻将");
        m_uiRoot = UIMgr.Instance().OpenUi("UIGame");        
        m_uiRoot.GetComponent<UIGame>().SetGameStated(this);
        m_GameMachine = new GameStateMachine(m_uiRoot, new GameInfo(nowMod, gameBetLevel));
        m_uiRoot.transform.Find("Common").gameObject.SetActive(true);
        
    }
    public void GoBlackLobby()
    {
        Debug.Log("返回主界面");
        // The warning appears only when NeedPay is pending and seat 0 still has points. Confirming
        // exits without clearing NeedPay, so StateLobby.OpenUI deducts it. The direct path clears
        // NeedPay first, so nothing is charged. No handler is set for the cancel button here.
        if (GameSave.NeedPay > 0 && m_GameMachine.gameInfo.playerInfos[0].WinPoint > 0)
        {
            //退出时弹出输分框
            GameObject go = UIMgr.Instance().OpenUi("UI_Warning");
            UI_Warning ui = go.GetComponent<UI_Warning>();
            ui.onOK = () =>
            {
                myMachine.ChangeState(this);
            };
            ui.Show("对战中退出会受到金币惩罚！\n是否继续？", "退出", "取消");
        }
        else
        {
            GameSave.NeedPay = 0;
            myMachine.ChangeState(this);
        }

    }
    /// <summary>
    /// 退出游戏状态
    /// </summary>
    public void ExitState()
    {
        UIMgr.Instance().CloseUi("UIGame");
        UIMgr.Instance().CloseUi("UI_GameResult");
        UIMgr.Instance().CloseUi("UI_Effect_kaiju");

    }
    /// <summary>
    /// 游戏状态更新
    /// </summary>
    public void UpdateState()
    {
        m_GameMachine.Update();
    }
}
