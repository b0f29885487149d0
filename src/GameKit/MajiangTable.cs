/*
 * Animates the table's tile wall rising. NewTile records each child's resting position on the
 * first call, then restarts a coroutine that lifts all children from depth below rest up to rest
 * over riseTime, and finally invokes the callback.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 自动麻将桌
/// </summary>
public class MajiangTable : MonoBehaviour
{
  /// <summary>
  /// 牌墙升起的时间和深度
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
      // Stopping an earlier rise drops that rise's callback, so only the latest caller is
      // notified.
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
    // The loop exits before t reaches riseTime, so this snaps every child exactly to rest.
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
