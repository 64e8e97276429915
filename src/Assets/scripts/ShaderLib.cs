/*
 * Singleton whose Awake stores itself in instance and fills the static shader fields:
 * monsterShader is copied from the inspector-assigned monsterShader_, and the rest are looked up
 * by name with Shader.Find, so they are null until Awake has run.
 */
using UnityEngine;

public class ShaderLib : MonoBehaviour 
{
	public static ShaderLib instance;
	public static Shader pureCoverShader;
	public static Shader monsterDieShader;
	public static Shader normalShader, inverseShader, monsterShader, monsterFlashShader;
	public Shader normal2SideShader, shapeShader, tex_A_Shader, bossAppearShader, particleAdditiveShader, 
					monsterShader_;
	
	
	void Awake () 
	{
		instance = this;
		monsterShader = monsterShader_;

		pureCoverShader = Shader.Find("Mitarix/PureCover");
		monsterFlashShader = Shader.Find("Mitarix/Monster");
		normalShader = monsterDieShader = Shader.Find("Mitarix/Jem");
		inverseShader =  Shader.Find("Mitarix/InverseColor");
	}
}
