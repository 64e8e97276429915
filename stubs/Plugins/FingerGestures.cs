// Stand-in for FingerGestures (William Ravaine): the singleton component on its GameObject; no gesture is recognised.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public static FingerGestures instance;

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Debug.LogWarning("There is already an instance of FingerGestures created (" + instance.name + "). Destroying new one.");
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
}
