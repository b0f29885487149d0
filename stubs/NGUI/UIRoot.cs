// Stand-in for NGUI's UIRoot: marks the top of a UI hierarchy (scripts find it with GetComponentInParent).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
