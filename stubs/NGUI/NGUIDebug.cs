// Stand-in for NGUI's NGUIDebug: its on-screen log goes to Debug.Log.
using UnityEngine;

public static class NGUIDebug
{
    public static void Log(params object[] objs)
    {
        Debug.Log(string.Join(", ", objs));
    }
}
