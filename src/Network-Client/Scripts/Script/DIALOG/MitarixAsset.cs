using UnityEngine;

/// <summary>
/// Holds the HP bar transforms used by the player attack effect.
/// </summary>
public class MitarixAsset : MonoBehaviour {
  
  // for player attack effect
  public Transform enemyHPBar; // need to be child of empty GO which is the position of the object
  public Transform playerHPBar; // same as the above one

	/// <summary>
	/// Registers this component with GamePlay on Awake, so other code can reach the HP bar
	/// transforms only once this object has awoken.
	/// </summary>
	void Awake () {
    GamePlay.getInstance().mitarixAsset = this;
	}
}
