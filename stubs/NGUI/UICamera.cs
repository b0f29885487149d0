// Stand-in for NGUI's UICamera: the UI camera's event side. The host's tap (Click) stands in for its touch handling.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // The object under the pointer while a tap is being delivered; null otherwise.
    public static GameObject hoveredObject;

    static readonly List<UICamera> list = new List<UICamera>();

    // The Camera of the first enabled UICamera.
    public static Camera mainCamera
    {
        get
        {
            list.RemoveAll(c => c == null);
            return list.Count > 0 ? list[0].GetComponent<Camera>() : null;
        }
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    // A tap on `go`: delivered (OnClick sent) if it is active in the hierarchy and its collider, if any, is enabled.
    public static bool Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        foreach (Collider collider in go.GetComponents<Collider>())
        {
            if (!collider.enabled)
            {
                return false;
            }
        }
        hoveredObject = go;
        go.SendMessage("OnClick");
        hoveredObject = null;
        return true;
    }
}
