/*
 * Empty MonoBehaviour base class for UI panels such as UI_Sign, UI_Weal and UIRecharge.
 */
using UnityEngine;

public class UIBase : MonoBehaviour
{

}
