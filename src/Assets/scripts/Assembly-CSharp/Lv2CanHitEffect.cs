using UnityEngine;

//The "only level 2 gems hit" sign of OnlyLv2CanDamage (prefab Lv2CanHitEffect): enabled when it is no longer
//needed, it fades out in fadeTime and goes.
public class Lv2CanHitEffect : MonoBehaviour
{
	public float fadeTime = 0.5f;
	
	float _timePassed;
	Renderer[] _rs;
	
	void Awake()
	{
		_rs = GetComponentsInChildren<Renderer>();
		enabled = false;
	}
	
	void Update()
	{
		_timePassed += Time.deltaTime;
		for (int i = 0; i < _rs.Length; i++)
		{
			Color c = _rs[i].material.color;
			_rs[i].material.color = new Color(c.r, c.g, c.b, 1 - _timePassed / fadeTime);
		}
		if (_timePassed >= fadeTime)
			Destroy(gameObject);
	}
}
