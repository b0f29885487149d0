/// <summary>
/// 状态机的状态
/// </summary>
public interface IState
{
    IState NextState { get; }

    void EnterState(StateMachine stateMachine);

    /// <summary>
    /// This overload also receives the state being left, along with the machine that drives this
    /// state.
    /// </summary>
    void EnterState(IState lastState, StateMachine stateMachine);

    void UpdateState();

    void ExitState();
}
