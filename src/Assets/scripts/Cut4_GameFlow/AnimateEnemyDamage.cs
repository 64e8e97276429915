/*
 * Animates a JText number from a current value to a target. Init caches the transform and text and
 * must run first. ReInit sets the values; 0.5 s later the coroutine lifts the text to a top layer
 * and enables Update. Update counts at twice the difference per second, so the count takes about
 * 0.5 s, while pulsing the scale.
 */
using UnityEngine;
using System.Collections;


public class AnimateEnemyDamage : MonoBehaviour {
	
	float aimDisplay;
	float currentDisplay;
	
	float changeRate;
	
	JText mText;
	Transform myT;
	
	float oScale;
	float timePassed;
	
	bool _isEnlarge;
	public void Init()
	{
		myT = transform;
		mText = GetComponent<JText>();
		enabled = false;
	}
	
	public void ReInit(float aim, float current)
	{
		aimDisplay = aim;
		currentDisplay = current;
		changeRate = aimDisplay - currentDisplay;
		
		oScale = myT.localScale.x;
		timePassed = 0;	
		
		if(changeRate > 0)
		{
			_isEnlarge = true;	
		}
		else
		{
			_isEnlarge = false;
		}
		
		StartCoroutine(ActualReInit());
	}
	
	IEnumerator ActualReInit()
	{
		yield return new WaitForSeconds(0.5f);
		enabled = true;
		
		timePassed = 0.51f; //Play old scale early
		
		myT.position =  new Vector3(myT.position.x, myT.position.y, GUILib.getLayerZPos(GUIDepthLayer.fakePuzzleGem)); //Make display on top
		
	}
	
	
	void Update()
	{
		float dT = Time.deltaTime;
		
		timePassed += dT;
		
		if(currentDisplay == aimDisplay)
		{
			mText.text = string.Empty + (int)aimDisplay;
			enabled = false;
			return;
		}
		
		currentDisplay += changeRate * dT * 2;
		
		if(changeRate > 0)
		{
			if(currentDisplay > aimDisplay)
			{
				mText.text = string.Empty + (int)aimDisplay;
				enabled = false;
				return;
			}
		}
		else if(changeRate < 0)
		{
			// A falling count that overshoots is clamped, and on the next frame the equality check
			// disables the component.
			if(currentDisplay < aimDisplay)
			{
				mText.text = string.Empty + (int)aimDisplay;
				currentDisplay = aimDisplay;
				return;
			}
		}
		
		mText.text = string.Empty + (int)currentDisplay;
		float scale;
		// Growing values scale from about 1.01x to 1.5x of oScale by timePassed 1; shrinking ones
		// go from about 1.09x to 0.7x.
		if(_isEnlarge)
		{
			scale = oScale * (1+(timePassed - 0.5f)*1);
		}
		else
		{
			scale = oScale * (1.5f-(timePassed)*0.8f);
		}
		myT.localScale = new Vector3(scale,scale,scale);
		if(timePassed > 1)
		{
			mText.text = string.Empty + (int)aimDisplay;
			enabled = false;
		}
		
		
		
	}
	
}
