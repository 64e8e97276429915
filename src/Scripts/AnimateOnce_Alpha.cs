/*
 * init caches the tk2dTextMesh or, when there is none, the renderer's material, and turns the
 * remaining alpha distance into a rate per second. Update adds rate times deltaTime each frame.
 * When timeLeft runs out, it sets targetAlpha exactly, disables itself and runs endBehaviour.
 */
using UnityEngine;

//fades the alpha of the renderer's material (or of the tk2dTextMesh on it) to targetAlpha in overHowMuchTime, then ends
public class AnimateOnce_Alpha : AnimateEffect 
{
	public float targetAlpha;
	public float alphaPerSecond;
	public float timeLeft;
	
	tk2dTextMesh tkText;
	Material myMaterial;
	
	void Awake () 
	{
		enabled=false;
	}
	
	public AnimateEffect init(float targetAlpha,float overHowMuchTime,AniEndAction aniEndAction,VoidDelegateT functionCalledWhenFinish=null)
	{
		enabled=true;
		tkText=GetComponent<tk2dTextMesh>();
		if (tkText==null) 
		{
			myMaterial=renderer.material;
		}
		this.targetAlpha=targetAlpha;
		timeLeft=overHowMuchTime;
		// Example: alpha 1 to 0 over 0.5 s gives -2 a second; frame rounding is absorbed by the
		// final snap to targetAlpha.
		alphaPerSecond=(targetAlpha-GetAlpha())/overHowMuchTime;
		this.aniEndAction=aniEndAction;
		this.functionCalledWhenFinish=functionCalledWhenFinish;
		return this;
	}
	
	void Update () 
	{
		timeLeft-=Time.deltaTime;
		if (timeLeft>0) 
		{
			SetAlpha(GetAlpha()+alphaPerSecond*Time.deltaTime);
		}
		else 
		{
			SetAlpha(targetAlpha);
			enabled=false;
			endBehaviour();
		}
	}
	
	float GetAlpha()
	{
		return tkText!=null ? tkText.color.a : myMaterial.color.a;
	}
	
	void SetAlpha(float alpha)
	{
		if (tkText!=null) 
		{
			tkText.color=new Color(tkText.color.r,tkText.color.g,tkText.color.b,alpha);
			// tk2d text meshes only show a new color after Commit rebuilds them.
			tkText.Commit();
		}
		else 
		{
			myMaterial.color=new Color(myMaterial.color.r,myMaterial.color.g,myMaterial.color.b,alpha);
		}
	}
}
