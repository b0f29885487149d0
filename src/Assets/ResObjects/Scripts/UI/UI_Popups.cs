/*
 * Base for simple popups. Each enable replays the tweens on Root, and a click on the Block
 * backdrop or the Close button hides the popup through Close, which subclasses can override.
 */
using UnityEngine;

public class UI_Popups : MonoBehaviour {
    public GameEvent onDone;
    
    protected virtual void OnEnable()
    {
        foreach (var item in transform.Find("Root").GetComponents<UITweener>())
        {
            item.ResetToBeginning();
            item.PlayForward();
        }
    }
    protected virtual void Awake()
    {
        UIEventListener.Get(transform.Find("Block").gameObject).onClick = this.Close;
        UIEventListener.Get(transform.Find("Root/Grid/Close").gameObject).onClick = this.Close;
    }
    protected virtual void Close(GameObject go)
    {
        this.gameObject.SetActive(false);
    }
}
