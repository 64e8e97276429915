using UnityEngine;

//The round counter of the battle ("2/5"), set in the scene.
public class BattleText : MonoBehaviour
{
	public static BattleText instance;
	
	public tk2dTextMesh roundText;
	
	void Awake()
	{
		instance = this;
	}
	
	public void UpdateRound(int currentRound, int totalRound)
	{
		roundText.text = currentRound + "/" + totalRound;
		roundText.Commit();
	}
}
