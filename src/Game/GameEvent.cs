/// <summary>
/// 游戏回调
/// </summary>
public delegate void GameEvent();

public delegate void GameEvent<T>(T arg);

/// <summary>
/// This variant returns a value, so it serves as a one-argument query callback.
/// </summary>
public delegate TResult GameEvent<T, TResult>(T arg);
