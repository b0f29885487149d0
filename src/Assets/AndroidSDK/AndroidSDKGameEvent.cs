/// <summary>
/// Answers of the Android SDK: payment result (string), ad and rating results (bool).
/// </summary>
public delegate void AndroidSDKGameEvent<T>(T arg);

public delegate void AndroidSDKGameEvent();
