using UnityEngine;

//The game over effect (prefab LostEffect): removed when the player plays on.
public class Remove_GameOver : MonoBehaviour
{
	public void RemoveGO()
	{
		Destroy(gameObject);
	}
}
