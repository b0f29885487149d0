/*
 * Lights one of four children, named East through North, to mark the acting seat. Setting State or
 * isPlaying refreshes the lights, and nothing is lit while playing is false.
 */
using UnityEngine;

namespace Melberex.BoardUI
{
  /// <summary>
  /// 桌面中央的方位指示
  /// </summary>
  public class PlayerDirection : MonoBehaviour
  {
    public enum Direction
    {
      None,
      East,
      South,
      West,
      North,
    }

    Direction state;
    bool playing;
    int eastPlayer;

    public Direction State
    {
      set
      {
        state = value;
        ShowLight();
      }
    }

    public bool isPlaying
    {
      set
      {
        playing = value;
        ShowLight();
      }
    }

    public void SetEast(int eastPlayer)
    {
      this.eastPlayer = eastPlayer;
    }

    /// <summary>
    /// 从庄家起按东南西北排
    /// </summary>
    public void SetPlayer(int playerID)
    {
      // Counts seats from the east player: with eastPlayer 2 and playerID 1, (1-2+4)%4 is 3, so
      // 1+3 gives North. The isPlaying setter then refreshes the lights.
      state = (Direction)(1 + (playerID - eastPlayer + 4) % 4);
      isPlaying = true;
    }

    void ShowLight()
    {
      for (Direction d = Direction.East; d <= Direction.North; d++)
      {
        transform.Find(d.ToString()).gameObject.SetActive(playing && d == state);
      }
    }
  }
}
