/*
 * Shows copies of a hidden child named "Item" at given screen points, so several spots can be
 * marked at once. Show converts the position through the UI camera into world space and places a
 * copy there. It reuses pooled copies in order before cloning new ones. Clear hides every copy
 * shown since the last Clear, rewinds the pool index and hides the whole panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_ShowTing : MonoBehaviour {
    UIRoot uiRoot;
    public UIRoot UiRoot
    {
        get
        {
            if (uiRoot == null)
            {
                uiRoot = GetComponentInParent<UIRoot>();
            }
            return uiRoot;
        }
    }

    GameObject item;
    public GameObject Item
    {
        get
        {
            if (item == null)
            {
                item = transform.Find("Item").gameObject;
            }
            return item;
        }
    }

    private List<GameObject> clone = new List<GameObject>();
    private List<GameObject> show = new List<GameObject>();
    private int cloneIndex;

    void Awake()
    {
        Item.SetActive(false);
    }

    /// <summary>
    /// Every Show sets this to false, so Clear only does work when something has been shown since
    /// the previous Clear.
    /// </summary>
    bool isClean = true;
    internal void Clear() {
        if (!isClean) {
            foreach (GameObject item in show) {
                item.SetActive(false);
            }
            show.Clear();
            cloneIndex = 0;
            gameObject.SetActive(false);

            isClean = true;
        }
    }

    internal GameObject Show(Vector3 position) {
        isClean = false;
        gameObject.SetActive(true);
        position = UICamera.mainCamera.ScreenToWorldPoint(position);

        GameObject item;
        // clone keeps every copy ever made, and cloneIndex counts the copies handed out since the
        // last Clear, so after a Clear the same objects are reused from the first.
        if (cloneIndex < clone.Count) {
            item = clone[cloneIndex];
        }
        else {
            item = Instantiate(Item, transform);
            item.transform.localScale = Vector3.one;
            clone.Add(item);
        }
        cloneIndex++;
        item.SetActive(true);
        item.transform.position = position;
        show.Add(item);
        return item;
    }

    /// <summary>
    /// Projects a scene-world point to screen pixels with the given scene camera, then lets the
    /// other overload map those pixels into UI world space.
    /// </summary>
    internal GameObject Show(Camera sceneCamera, Vector3 position) {
        position = sceneCamera.WorldToScreenPoint(position);

        return Show(position);
    }
}
