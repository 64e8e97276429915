using UnityEngine;

public class PrivateAnimate_ObjectThrowIn : MonoBehaviour
{
	/// <summary>
	/// Empty constructor; the class defines no other members.
	/// </summary>
	public PrivateAnimate_ObjectThrowIn(){}
}
