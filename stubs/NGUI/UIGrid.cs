// Stand-in for NGUI's UIGrid: Reposition lays out the active children, in child order, in one row of cells
// cellWidth wide, from the left.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public void Reposition()
    {
        int x = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            child.localPosition = new Vector3(cellWidth * x++, 0f, child.localPosition.z);
        }
    }
}
