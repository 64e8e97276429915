/*
 * Destroys this component on its first Update. The flag is static, so only the first instance to
 * update ever does so, and later instances are kept.
 */
using UnityEngine;

public class StartingPuzzle : MonoBehaviour {

	private static bool firstFrame = true;
	
	void Update () {
		if (firstFrame) {
			firstFrame = false;
			Destroy (this);
		}
	}
}
