using UnityEngine;

//Base of the signs that fade all their renderers in or out (Lv2CanHitEffect, Summon): they rest disabled until
//enabled, then their Update fades them over fadeTime.
public abstract class RenderersFade : MonoBehaviour
{
	public float fadeTime = 0.5f;
	
	protected float _timePassed;
	Renderer[] _rs;
	
	protected void Awake()
	{
		_rs = GetComponentsInChildren<Renderer>();
		enabled = false;
	}
	
	protected void SetAlpha(float alpha)
	{
		for (int i = 0; i < _rs.Length; i++)
		{
			Color c = _rs[i].material.color;
			_rs[i].material.color = new Color(c.r, c.g, c.b, alpha);
		}
	}
}
