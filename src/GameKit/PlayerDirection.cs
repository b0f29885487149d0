using UnityEngine;

namespace Melberex.BoardUI
{
  /// <summary>
  /// The compass in the table's centre: the dealer's seat is East; the light of the seat whose turn it is
  /// (a child named after its Direction) is on while isPlaying.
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
      get { return state; }
      set
      {
        state = value;
        ShowLight();
      }
    }

    public bool isPlaying
    {
      get { return playing; }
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
    /// Seats follow the dealer in the order of play: East, South, West, North.
    /// </summary>
    public void SetPlayer(int playerID)
    {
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
