using UnityEngine;

//The shield of OnlyLv2CanDamage (prefab SheildEffect). stage 1: up; 2: wearing off, it fades and goes;
//3: broken (ChangeRender shows the broken shield while sheild_go plays "Break"), it goes after breakTime.
public class SheildControl : MonoBehaviour
{
	public int stage = 1;
	public GameObject sheild_go;
	public Renderer sheild_R;
	public Renderer brokenSheild_R;
	public float fadeTime = 0.5f;
	public float breakTime = 1f;
	
	float _timePassed;
	
	public void ChangeRender()
	{
		sheild_R.enabled = false;
		brokenSheild_R.enabled = true;
	}
	
	void Update()
	{
		if (stage == 1)
			return;
		_timePassed += Time.deltaTime;
		if (stage == 2)
		{
			Color c = sheild_R.material.color;
			sheild_R.material.color = new Color(c.r, c.g, c.b, 1 - _timePassed / fadeTime);
			if (_timePassed >= fadeTime)
				Destroy(gameObject);
		}
		else if (_timePassed >= breakTime)
		{
			Destroy(gameObject);
		}
	}
}
