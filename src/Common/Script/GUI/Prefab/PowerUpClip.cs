/*
 * Declares a ContainerObject subclass with no members of its own.
 */
using UnityEngine;

public class Prefab_PowerUpClip : ContainerObject {
	
}
