/*
 * UpdateControl raises its static event once per frame from its Update, which is how the Ani
 * classes get their per-frame callbacks.
 */
using UnityEngine;

public class CreateDestroy : MonoBehaviour {
	static public void Create_Bounce (GameObject go) {

	}
}

public class UpdateControl : MonoBehaviour {
	public static event VoidDelegate myEvent;

	void Update () {
		if (myEvent != null)
			myEvent();
	}

	public static void EmptyEvent () {
		myEvent = null;
	}
}

public class _CreateBounce {
	private Transform myT;

	public void Init () {
	}

	void _Update () {
	}
}
