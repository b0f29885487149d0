/// <summary>
/// 安卓SDK回调
/// </summary>
public delegate void AndroidSDKGameEvent<T>(T arg);

public delegate void AndroidSDKGameEvent();
