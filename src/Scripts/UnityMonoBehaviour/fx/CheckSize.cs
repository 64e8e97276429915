using UnityEngine;

public class CheckSize : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		// Logs the renderer's world bounds size once, at start.
		Debug.Log(renderer.bounds.size);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
