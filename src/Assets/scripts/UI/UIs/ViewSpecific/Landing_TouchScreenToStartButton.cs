/*
 * Pulses the object's material alpha between 1 and 0.5, each leg taking 0.2 s, with a ping-pong
 * iTween. Starting first stops any tween running on the object, so pulses never stack.
 */
using System;
using UnityEngine;

public class Landing_TouchScreenToStartButton : MonoBehaviour
{
	Color _tempColor = new Color(1f, 1f, 1f, 1f);
	
	public void StartAnimation()
	{
		StopAnimation();
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 1f,
			"to", 0.5f,
			"time", 0.2f,
			"looptype", "pingPong",
			"onupdate", (System.Action<object>)((newVal) => {
				float alpha = (float)newVal;
				// Applies only values inside 0..1 to the alpha.
				if(alpha >= 0f && alpha <= 1f)
				{
					_tempColor.a = alpha;
					gameObject.renderer.material.color = _tempColor;
				}
			})
		));
	}
	
	public void StopAnimation()
	{
		iTween.Stop(gameObject);
	}
	
	void StartButtonOnUpdate(float i)
	{
	}
}
