using UnityEngine;

//Animate_Color on the alpha only: the color of the material is kept, its alpha goes through the values
public class Animate_Alpha : Animate_Color 
{
	public Animate_Alpha init(float[] alphas,float timeInBetween=0.02f,CurveMode curveMode=CurveMode.vertical,float timeUntilDestroy=-1f,AniEndAction aniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null)
	{
		Color[] colors=new Color[alphas.Length];
		for (int i=0; i<alphas.Length; i++) 
		{
			colors[i]=new Color(myMaterial.color.r,myMaterial.color.g,myMaterial.color.b,alphas[i]);
		}
		init(colors,timeInBetween,curveMode,timeUntilDestroy,aniEndAction,functionCalledWhenFinish);
		return this;
	}
}
