// Stand-in for NGUI's UIScrollView. Nothing is clipped or dragged without a renderer, so the content always shows
// from its start and there are no scroll bars to update.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition()
    {
    }

    public void UpdateScrollbars(bool recalculateBounds)
    {
    }
}
