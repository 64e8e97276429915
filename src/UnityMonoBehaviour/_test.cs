/*
 * Draws one button in the top-left corner; pressing it does nothing.
 */
using UnityEngine;

public class TestingM : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
	}
	
	void OnGUI () {
		
		if(GUI.Button(new Rect(0, 0, 100, 50), "Don't press me")) {

		}
	}
	
	void ImportDump(){
	}
}
