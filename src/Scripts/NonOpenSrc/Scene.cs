using UnityEngine;

/// <summary>
/// Cannot instanate.
/// </summary>
/// <description>
/// General scene class.
/// </description>
public class Scene : MonoBehaviour {

	// Loading both BootLoader.
	void Awake() {
		// Replaces the current scene with BootLoader as soon as this object wakes.
		Application.LoadLevel ("BootLoader");
	}
}
