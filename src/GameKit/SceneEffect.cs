/*
 * Shows or hides effect children found by the names of Type's values, placing each at a given
 * point or at a player's root. HideAll deactivates them all.
 */
using UnityEngine;

/// <summary>
/// 桌面特效
/// </summary>
public class SceneEffect : MonoBehaviour
{
  public enum Type
  {
    ZhiShi,
    ChiPeng,
    MingGang,
    AnGang,
    HaiDiLaoYue,
    HuPai01,
    HuPai02,
  }

  /// <summary>
  /// 每个玩家的特效位置
  /// </summary>
  public Transform[] playerEffectRoot;

  public void Show(Type type, Vector3 position)
  {
    // Each Type value needs a child with exactly that name; Find returns null otherwise.
    Transform effect = transform.Find(type.ToString());
    effect.position = position;
    effect.gameObject.SetActive(true);
  }

  public void Show(Type type, int playerID)
  {
    Show(type, playerEffectRoot[playerID].position);
  }

  public void Hide(Type type)
  {
    transform.Find(type.ToString()).gameObject.SetActive(false);
  }

  public void HideAll()
  {
    foreach (Type type in System.Enum.GetValues(typeof(Type)))
    {
      Hide(type);
    }
  }
}
