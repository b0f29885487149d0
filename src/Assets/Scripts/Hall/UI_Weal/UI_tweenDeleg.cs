/*
 * Fades the object in, then out, then deactivates it by chaining runs of one TweenAlpha. Each step
 * sets from and to, resets the factor and samples the start value. It then registers the next step
 * as a one-shot onFinished callback and plays forward.
 */
using UnityEngine;

public class UI_tweenDeleg : MonoBehaviour {
    public void TweenDelegate()
    {
        TweenAlpha alpha = gameObject.GetComponent<TweenAlpha>();
        alpha.from = 0;
        alpha.to = 1;
        alpha.tweenFactor = 0;
        alpha.Sample(0, false);
        // The true argument makes the callback one-shot, so it is removed after firing and does
        // not run again on the next fade.
        EventDelegate.Add(alpha.onFinished, TweenTurn, true);
        alpha.PlayForward();
    }

    public void TweenTurn()
    {
        TweenAlpha alpha = gameObject.GetComponent<TweenAlpha>();
        alpha.from = 1;
        alpha.to = 0;
        alpha.tweenFactor = 0;
        alpha.Sample(0, false);
        EventDelegate.Add(alpha.onFinished, TweenFalse, true);
        alpha.PlayForward();
    }

    void TweenFalse()
    {
        gameObject.SetActive(false);
    }
}
