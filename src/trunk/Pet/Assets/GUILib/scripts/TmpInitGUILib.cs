using UnityEngine;

public class TmpInitGUILib : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// In Awake, drops this object's Camera component and then this script.
		Destroy(camera);
		Destroy(this);
	}
}
