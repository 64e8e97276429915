using UnityEngine;

public class InitGUILib : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Prefab statics are set before GUILib.Init runs; this script then removes itself.
		GetComponent<InitGUIPrefab>().Init();
		GetComponent<GUILib>().Init();
		Destroy(this);
	}
}
