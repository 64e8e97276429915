using UnityEngine;

//The large skill effects, set in the scene; it stands where they play, at the feet of the enemies.
public class SkillEffect : MonoBehaviour
{
	public static SkillEffect instance;
	public static float enemyFootY;
	
	public GameObject[] bigEffect;
	public float effectTime = 2f;
	
	void Awake()
	{
		instance = this;
		GamePlay.getInstance().skillEffect = this;
		enemyFootY = transform.position.y;
	}
	
	//plays bigEffect[effectID] in the colour of the element
	public void largeEffect(int effectID, int element)
	{
		GameObject effect = Instantiate(bigEffect[effectID], transform.position, transform.rotation) as GameObject;
		Renderer[] rs = effect.GetComponentsInChildren<Renderer>();
		for (int i = 0; i < rs.Length; i++)
		{
			rs[i].material.color = Element.ELEMENTCOLOR[element];
		}
		Destroy(effect, effectTime);
	}
}
