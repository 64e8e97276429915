/*
 * Writes a title into one tk2d text mesh, keeping its text type.
 */
using UnityEngine;

public class TextField_Prefab : MonoBehaviour {
	
	public tk2dTextMesh title_TM;
	
	public void SetUp(string title)
    {
		title_TM.SetUpTextMesh(title, title_TM.textType, true);
	}
}
