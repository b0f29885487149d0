// Stand-in for NGUI's UIButton: the scripts only hold it to reach its gameObject; taps go through UIEventListener.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
