using System.Collections;
using UnityEngine;

/// <summary>
/// The automatic table: at a new round its walls (its children) rise from under the table, then it calls back.
/// </summary>
public class MajiangTable : MonoBehaviour
{
  /// <summary>
  /// Seconds the new wall takes to rise, and how deep under the table it starts.
  /// </summary>
  public float riseTime = 0.5f;
  public float depth = 0.07f;

  Vector3[] rest;
  IEnumerator rising;

  public void NewTile(GameEvent callBack)
  {
    if (rest == null)
    {
      rest = new Vector3[transform.childCount];
      for (int i = 0; i < rest.Length; i++)
      {
        rest[i] = transform.GetChild(i).localPosition;
      }
    }
    if (rising != null)
    {
      StopCoroutine(rising);
    }
    rising = Rise(callBack);
    StartCoroutine(rising);
  }

  IEnumerator Rise(GameEvent callBack)
  {
    for (float t = 0; t < riseTime; t += Time.deltaTime)
    {
      SetDepth(depth * (1 - t / riseTime));
      yield return null;
    }
    SetDepth(0);
    rising = null;
    callBack();
  }

  void SetDepth(float below)
  {
    for (int i = 0; i < rest.Length; i++)
    {
      transform.GetChild(i).localPosition = rest[i] - Vector3.up * below;
    }
  }
}
