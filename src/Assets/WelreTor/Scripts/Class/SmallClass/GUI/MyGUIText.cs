/*
 * Component whose changeText(string) has an empty body, so it changes nothing.
 */
using UnityEngine;

public class MyGUIText : MonoBehaviour
{
	public void changeText(string text)
	{
	}
}
