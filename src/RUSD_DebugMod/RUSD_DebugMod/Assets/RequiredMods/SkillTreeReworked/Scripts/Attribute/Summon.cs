using UnityEngine;

//The summoning circle under a child of CannotDamageIfHasChild (prefab Summon). Enabled, it plays its stage:
//1 it appears (fades in), 3 its child is gone and it disappears (fades out); then it rests.
public class Summon : MonoBehaviour
{
	public int stage = 1;
	public float fadeTime = 0.5f;
	
	float _timePassed;
	Renderer[] _rs;
	
	void Awake()
	{
		_rs = GetComponentsInChildren<Renderer>();
		enabled = false;
	}
	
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
		for (int i = 0; i < _rs.Length; i++)
		{
			Color c = _rs[i].material.color;
			_rs[i].material.color = new Color(c.r, c.g, c.b, alpha);
		}
		if (_timePassed >= fadeTime)
			enabled = false;
	}
}
