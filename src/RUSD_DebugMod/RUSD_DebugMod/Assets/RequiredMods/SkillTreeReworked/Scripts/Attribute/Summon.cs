using UnityEngine;

//The summoning circle under a child of CannotDamageIfHasChild (prefab Summon). Enabled, it plays its stage:
//1 it appears (fades in), 3 its child is gone and it disappears (fades out); then it rests.
public class Summon : RenderersFade
{
	public int stage = 1;
	
	void OnEnable()
	{
		_timePassed = 0;
	}
	
	void Update()
	{
		_timePassed += Time.deltaTime;
		float alpha = Mathf.Clamp01(_timePassed / fadeTime);
		if (stage == 3)
			alpha = 1 - alpha;
		SetAlpha(alpha);
		if (_timePassed >= fadeTime)
			enabled = false;
	}
}
