/*
 * Declares a MonoBehaviour component type that has no fields or methods.
 */
using UnityEngine;

public class Prefab_MonsterClip : MonoBehaviour
{
}
