using UnityEngine;

/// <summary>
/// An effect that lasts a given time (the opening effect UI_Effect_kaiju): Play starts it, OnFinish is called once when it ends.
/// </summary>
public class EffectTimeTrigger : MonoBehaviour
{
    /// <summary>
    /// Length of the effect, seconds.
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
