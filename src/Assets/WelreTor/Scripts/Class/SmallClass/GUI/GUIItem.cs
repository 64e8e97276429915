using UnityEngine;

/*	this class is
 *	for GUIs which are located in a list by sequence like this
 * 
 *  #1  GUI
 * 
 *
 *  #2	GUI
 * 
 */
 
public class GUIItem
{
	public float height;
	public Transform myT;
	public GameObject myGO;

	public GUIItem()
	{
		
	}
	
}
