/*
 * On load, starts the Watchdog timer named "landing" and switches to the GamePlay scene.
 */
using UnityEngine;

public class TestingGoToGamePlay : MonoBehaviour 
{
	void Awake()
	{
		Watchdog.SetTimer("landing");
		Application.LoadLevel("GamePlay");
	}
}
