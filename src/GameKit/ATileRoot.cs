/*
 * Abstract base for tile containers: subclasses supply slot positions and layers, and Awake
 * removes every existing child.
 */
using UnityEngine;


public abstract class ATileRoot : MonoBehaviour
{

  public abstract Vector3 NextOnePosition { get; }

  public abstract Vector3 GetThePosition(int index);

  internal abstract int GetLayer(Tile tile);

  void Awake()
  {
    while (transform.childCount>0)
    {
      DestroyImmediate(transform.GetChild(0).gameObject);
    }
  }
}
