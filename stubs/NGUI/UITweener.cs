// Stand-in for NGUI's UITweener: the base of the Tween* components. Once enabled it moves its factor from 0 to 1
// (or back) over `duration` seconds of game time, applies it in OnUpdate, and at the end disables itself and runs
// onFinished. Only the "Once" style: no script asks for a loop or a ping-pong.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    bool mForward = true;

    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    protected void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        mFactor += mForward ? step : -step;

        if (mForward ? mFactor >= 1f : mFactor <= 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;

            // The callbacks run from a fresh list; those that ran stay on it after the ones they added.
            List<EventDelegate> finished = onFinished;
            onFinished = new List<EventDelegate>();
            EventDelegate.Execute(finished);
            foreach (EventDelegate ed in finished)
            {
                if (ed != null && !onFinished.Contains(ed))
                {
                    onFinished.Add(ed);
                }
            }
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    // Enables the tween in that direction and takes its first step now, as NGUI does.
    void Play(bool forward)
    {
        mForward = forward;
        enabled = true;
        Update();
    }

    // Back to the start of the current direction, applied at once.
    public void ResetToBeginning()
    {
        mFactor = mForward ? 0f : 1f;
        Sample(mFactor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}
