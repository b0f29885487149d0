/// <summary>
/// A state of a StateMachine: entered, updated and left by the machine, which asks it for the next state.
/// </summary>
public interface IState
{
    IState NextState { get; }

    void EnterState(StateMachine stateMachine);

    void EnterState(IState lastState, StateMachine stateMachine);

    void UpdateState();

    void ExitState();
}
