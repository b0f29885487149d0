/*
 * Spins the dice object for rollTime seconds after StartRoll, which immediately returns the sum of
 * two rolls, from 2 to 12. When the time runs out, onFinish fires once.
 */
using UnityEngine;

namespace Melberex.Majiang
{
  /// <summary>
  /// 骰子
  /// </summary>
  public class Dices : MonoBehaviour
  {
    /// <summary>
    /// 掷骰时间
    /// </summary>
    public float rollTime = 0.8f;
    public GameEvent onFinish;

    float timeLeft = -1f;

    public void Init()
    {
      timeLeft = -1f;
      onFinish = null;
    }

    public int StartRoll()
    {
      timeLeft = rollTime;
      return Random.Range(1, 7) + Random.Range(1, 7);
    }

    void Update()
    {
      if (timeLeft < 0f)
      {
        return;
      }
      transform.Rotate(Vector3.up * 720f * Time.deltaTime);
      timeLeft -= Time.deltaTime;
      if (timeLeft <= 0f)
      {
        timeLeft = -1f;
        // onFinish is cleared before the call, so a handler can register a callback for the next
        // roll without it being erased.
        GameEvent finish = onFinish;
        onFinish = null;
        if (finish != null)
        {
          finish();
        }
      }
    }
  }
}
