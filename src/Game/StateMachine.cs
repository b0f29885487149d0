/*
 * Holds one current state and changes it only when that state asks to: ChangeState switches to
 * whatever the state reports as NextState, calling ExitState on the old state and EnterState on
 * the new one. Update forwards each frame's tick to the current state.
 */
using UnityEngine;
public class StateMachine
{
    private IState mlastState;
    private IState mCurrentState;
    protected void StartStateMachine(IState StartState)
    {
        if (StartState != null)
        {
            mCurrentState = StartState;
            mCurrentState.EnterState(this);
        }
    }

    public StateMachine()
    { }
    /// <summary>
    /// 状态同步变化
    /// </summary>
    /// <param name="fromState"></param>
    public virtual bool ChangeState(IState fromState)
    {
        // A call from any state other than the current one is ignored and returns false.
        if (fromState == mCurrentState)
        {
            /*
             * 改变状态机的状态将从当前的状态 转变为 由当前状态决定的另一个状态
             */
            IState newState = mCurrentState.NextState;
            Debug.Log(fromState.GetType() + " 状态切换至 " + (newState != null ? newState.GetType().ToString() : "null"));
            // A null NextState leaves the machine in its current state.
            if (newState != null)
            {
                if (mCurrentState != null)
                {
                    mCurrentState.ExitState();
                }
                mlastState = mCurrentState;
                mCurrentState = newState;
                mCurrentState.EnterState(mlastState, this);
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    public void Update()
    {
        // StartStateMachine must have set a state first; otherwise this throws.
        mCurrentState.UpdateState();
    }
}
