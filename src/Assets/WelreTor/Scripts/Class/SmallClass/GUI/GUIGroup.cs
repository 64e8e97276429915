using UnityEngine;

//This class is for group management of GameObject such as 
//these Guis which are in same screen(paging)
public class GUIGroup
{
	public Transform parentT;
	public GameObject parentGO;
	public int gameObjectsCounter = 0;
	/// <summary>
	/// Capacity is fixed at 100 slots, and nothing here resizes the array.
	/// </summary>
	public GameObject[] gameObjects = new GameObject[100];
	public int enabledArrayPos = -1;
	public bool isEnabled = true;
	
	public GUIGroup(){}
}
