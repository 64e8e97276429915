using UnityEngine;

//The link effect between the twins of MustKillTogether (prefab RebornControlTwins): it goes once destoryThis is set.
public class RebornTwinControl : MonoBehaviour
{
	public bool destoryThis;
	
	void Update()
	{
		if (destoryThis)
			Destroy(gameObject);
	}
}
