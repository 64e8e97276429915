/*
 * Shows one coloured text that starts stretched to 2.5 on x, shrinks quickly, then settles near
 * full size. Once the lifetime passes, its alpha falls every frame. Init creates and colours the
 * text and stores the lifetime. Update drives the scaling through StartAnimateLetter and, after
 * time seconds, the fading through DestroyAnimateLetter.
 */
using UnityEngine;

public class AnimateLetter_Scale : AnimateEffect {
	public Transform TextEffect;
	float alpha_count = 1f;
	public float time = 1f;
	
	float size_count;
	float Time_count;
	public bool Scale_b;
	public AnimateLetter_Scale Init(float x, float y, string text, float fontSize, float letterWidth, Color color,float timecount)
	{
		GUILibObject.currentGUILayer = -1;
		TextEffect = GUILib.addTKText(x, y, 1f, fontSize, text.ToString(), -1f, TextAnchor.UpperCenter);
		TextEffect.localScale=new Vector3(2.5f,1,1);
		size_count=TextEffect.localScale.x;
		tmpTKText = TextEffect.GetComponent<tk2dTextMesh>();
		tmpTKText.color = color;
		tmpTKText.Commit();
		time = timecount;
		return this;
	}
 
	void Update ()
	{
		StartAnimateLetter(TextEffect.GetComponent<tk2dTextMesh>().color,size_count);
	
		Time_count=Time_count+Time.deltaTime;
		if(Time_count>time)
		{
			DestroyAnimateLetter(TextEffect.GetComponent<tk2dTextMesh>().color);
		}
	}
	void StartAnimateLetter(Color color,float x)
	{
		if(x<0.8){
			TextEffect.localScale = new Vector3(size_count,size_count,size_count);
		}
		// Only x shrinks, at 15 per second, while wider than 1. From 2.5 it reaches 1 in about 0.1
		// seconds.
		if(x>1&&!Scale_b)
		{	
			size_count=size_count-15*Time.deltaTime;
			TextEffect.localScale=new Vector3(size_count,1,1);
		}
		// After the shrink overshoots below 1, the scale grows slowly and uniformly. Once the
		// passed size exceeds 0.98, Scale_b blocks both the shrink and grow branches.
		if(x<1 && !Scale_b)
		{
			size_count=size_count+0.05f*Time.deltaTime;
			TextEffect.localScale=new Vector3(size_count,size_count,size_count);
			if(x>0.98)
			{
			
				Scale_b=true;
			}
		}
	}
	void DestroyAnimateLetter(Color color)
	{
		if(color.a<=1)
		{
			// Alpha drops 10 per second, so an opaque text reaches zero about 0.1 seconds after
			// the lifetime ends.
			alpha_count -= 10f * Time.deltaTime;
			TextEffect.GetComponent<tk2dTextMesh>().color = 
							new Color(color.r, color.g, color.b, alpha_count);
			TextEffect.GetComponent<tk2dTextMesh>().Commit();
		}
		
	}
}
