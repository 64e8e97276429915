/*
 * Runs a chained pop-in: instant full alpha, a scale in from 1.4, then a delayed bump to 1.2, a
 * return to 1.0 and a 0.15 s fade out.
 */
using UnityEngine;

public class CombineAnimation : MonoBehaviour 
{
	public void comeIn()
	{
		iTween.FadeTo(this.gameObject, iTween.Hash("alpha",1.0, "time", 0.0));
		// Each step names the next one in oncomplete, so renaming any of these methods breaks the
		// chain.
		iTween.ScaleFrom(
			this.gameObject, iTween.Hash(
				"x",1.4, 
				"y",1.4, 
				"time", 0.4, 
				"oncomplete", "scaleUp"));
	}
	
	public void scaleUp()
	{
		iTween.ScaleTo(
			this.gameObject, iTween.Hash(
				"x", 1.2, 
				"y", 1.2, 
				"time", 0.3, 
				"easeType", "easeOutCirc", 
				"delay", 0.4, 
				"oncomplete", "scaleDown"));
	}
	
	public void scaleDown()
	{
		iTween.ScaleTo(
			this.gameObject, iTween.Hash(
				"x",1.0, 
				"y",1.0, 
				"time", 
				0.3, 
				"easeType", "easeOutCirc", 
				"oncomplete", "fadeOut"));
	}
	
	public void fadeOut()
	{
		iTween.FadeTo(this.gameObject, iTween.Hash("alpha",0.0,"time", 0.15));
	}
}
