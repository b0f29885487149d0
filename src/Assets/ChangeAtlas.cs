/*
 * Context-menu action that gives every UILabel under this object, inactive ones included, the
 * chosen font, then removes this component.
 */
using UnityEngine;

public class ChangeAtlas : MonoBehaviour {

    public Font font;
    [ContextMenu("Run")]
    void Change()
    {
        foreach (var it in GetComponentsInChildren<UILabel>(true))
        {
            it.trueTypeFont = font ;
        }
        DestroyImmediate(this);
    }
}
