/*
 * Common base for the game-level states. EnterState stores the owning GameStateMachine and then
 * calls the subclass's InitState. The protected UI and scene properties read through that stored
 * machine, so they can only be used after entry.
 */
using UnityEngine;

public abstract class GameStateBase : IState
{

    protected GameStateMachine myMachine;

    protected GameStateBase()
    {

    }

    protected GameObject UIRoot
    {
        get
        {
            return myMachine.GetUI();
        }
    }

    protected UIGame UIControl
    {
        get
        {
            return myMachine.UI;
        }
    }

    protected SceneGame SceneControl
    {
        get
        {
            return myMachine.Scene;
        }
    }

    public void EnterState(StateMachine stateMachine)
    {
        myMachine = (GameStateMachine)stateMachine;
        InitState();
    }

    public void EnterState(IState lastState, StateMachine stateMachine)
    {
        EnterState(stateMachine);
    }

    public abstract IState NextState
    {
        get;
    }

    public abstract void ExitState();
    public abstract void InitState();
    public abstract void UpdateState();
}
