/*
 * Class with no fields and only an empty constructor.
 */
using UnityEngine;

public class GUI_ColorTKText
{	


	public GUI_ColorTKText()
	{

	}
	
	
}
