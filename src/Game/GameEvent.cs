/// <summary>
/// The game's callbacks: done, done with a value, and a question answered with a result.
/// </summary>
public delegate void GameEvent();

public delegate void GameEvent<T>(T arg);

public delegate TResult GameEvent<T, TResult>(T arg);
