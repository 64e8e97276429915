using UnityEngine;

//The "only level 2 gems hit" sign of OnlyLv2CanDamage (prefab Lv2CanHitEffect): enabled when it is no longer
//needed, it fades out in fadeTime and goes.
public class Lv2CanHitEffect : RenderersFade
{
	void Update()
	{
		_timePassed += Time.deltaTime;
		SetAlpha(1 - _timePassed / fadeTime);
		if (_timePassed >= fadeTime)
			Destroy(gameObject);
	}
}
