/*
 * Counts down `time` seconds of game time after each Play, then calls OnFinish once; a negative
 * timeLeft means idle, and a new Play restarts the count.
 */
using UnityEngine;

/// <summary>
/// 定时特效
/// </summary>
public class EffectTimeTrigger : MonoBehaviour
{
    /// <summary>
    /// 特效时长
    /// </summary>
    public float time = 1f;

    GameEvent onFinish;
    float timeLeft = -1f;

    public GameEvent OnFinish
    {
        set { onFinish = value; }
    }

    public void Play()
    {
        timeLeft = time;
    }

    void Update()
    {
        if (timeLeft < 0f)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0f)
        {
            timeLeft = -1f;
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }
}
