// Stand-in for NGUI's tweens: TweenAlpha, TweenScale, TweenPosition, TweenRotation and TweenTransform, each applying
// its from-to at the UITweener's factor.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        SetAlpha(Mathf.Lerp(from, to, factor));
    }

    // The alpha of the widget on this object, or of the widgets below it when it has none (as a panel's alpha would).
    void SetAlpha(float alpha)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = alpha;
            return;
        }
        foreach (UIWidget child in GetComponentsInChildren<UIWidget>(true))
        {
            child.alpha = alpha;
        }
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

// Euler angles, lerped one by one, so that a turn of many rounds (the lucky-draw wheel) is kept.
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localEulerAngles = new Vector3(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor));
    }
}

// Moves this object between the world placements of two others (the host sets both).
public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (from == null || to == null)
        {
            return;
        }
        transform.position = from.position * (1f - factor) + to.position * factor;
        transform.localScale = from.localScale * (1f - factor) + to.localScale * factor;
        transform.rotation = Quaternion.Slerp(from.rotation, to.rotation, factor);
    }
}
