/*
 * Top-level state machine that begins in the lobby state as soon as it is constructed.
 */
using UnityEngine;

/// <summary>
/// 应用状态机
/// </summary>
public class AppStateMachine : StateMachine
{
    public AppStateMachine()
    {
        StartStateMachine(new StateLobby());
    }

}
