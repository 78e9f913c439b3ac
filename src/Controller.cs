/*
 * Base for scene controllers; the attribute allows at most one such component on a GameObject.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class Controller : MonoBehaviour
{
}
