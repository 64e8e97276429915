using UnityEngine;

/// <summary>
/// Holds only two private text fields and defines no methods.
/// </summary>
public class EmptyEnemyInstance : MonoBehaviour
{
	JText readyText;			//ready round
	JText roundLeftText;		//round in ready state
}
