/*
 * Draws a bar whose middle piece is scaled along x to show a value out of maxValue. init must run
 * first to pick up the pieces and record the middle one's starting scale, position and width.
 * changeSlowly clamps a target and hooks one of two per-frame handlers onto UpdateControl.myEvent.
 * That handler moves the drawn value toward the target and unhooks itself on arrival.
 */
using UnityEngine;

public class GUIBar : AnimateEffect
{
	public Transform myT;
	public Transform myT2;
	public Renderer myR;
	public Renderer myR2;
	public Transform myT3;
	public Renderer myR3;
	public float _oriXScale;
	private float maxValue;
	private float currentValue;
	private Vector3 _oriMiddleBarPos;
	private float oriWidth;
	
	
	private float _currentValueBeforeAnimate;
	/// <summary>
	/// 0 means no handler is hooked, 1 means _UpdateShrinking is and 2 means _UpdateEnlarging is,
	/// so changeSlowly never hooks a handler twice.
	/// </summary>
	private int _isUpdating;
	private float _overHowMuchTime;
	private float _currentValueDifference;

	
	public GUIBar init(float currentValue, float maxValue)
	{
		this.maxValue = maxValue;
		this.currentValue = currentValue;
		_currentValueBeforeAnimate = currentValue;
		
		JO.tmpTArray = GetComponentsInChildren<Transform>();
			
		myT = JO.tmpTArray[0];
		myT2 = JO.tmpTArray[1];
		myT3 = JO.tmpTArray[2];
		
		_oriMiddleBarPos = myT2.localPosition;	
			
		myR = myT.renderer;
		myR2 = myT2.renderer;
		myR3 = myT3.renderer;
		
		_oriXScale = myT2.localScale.x;
		oriWidth = myR2.renderer.bounds.size.x;
		return this;
	}
	
	public void changeSlowly(float newValue, float overHowMuchTime = 0.8f)
	{
		_overHowMuchTime = overHowMuchTime;
		
		// Negatives become 0 and anything above maxValue becomes maxValue, but 0 up to 1% of
		// maxValue is raised to that 1%: with maxValue 200, an input of 1 gives 2.
		if(newValue < 0)
			newValue = 0;
		else if(newValue < maxValue * 0.01f)
			newValue = maxValue * 0.01f;
		else if(newValue > maxValue)
			newValue = maxValue;
			
		// The difference is measured from the drawn value, so a call made mid-animation restarts
		// the full duration from where the bar stands: drawn 50, new 80 and 0.8 s give 37.5 per
		// second.
		_currentValueDifference = newValue-_currentValueBeforeAnimate;
		currentValue = newValue;
		
		if(_isUpdating == 0)
		{
			if(_currentValueDifference > 0)
			{		
				UpdateControl.myEvent += _UpdateEnlarging;
				_isUpdating = 2;
			}
			else
			{
				UpdateControl.myEvent += _UpdateShrinking;
				_isUpdating = 1;
			}
		}
		else if(_isUpdating == 1 && _currentValueDifference > 0)
		{
			UpdateControl.myEvent -= _UpdateShrinking;
			UpdateControl.myEvent += _UpdateEnlarging;
			_isUpdating = 2;
		}
		else if(_isUpdating == 2 && _currentValueDifference < 0)
		{
			UpdateControl.myEvent -= _UpdateEnlarging;
			UpdateControl.myEvent += _UpdateShrinking;
			_isUpdating = 1;
		}
	}
	
	//This only have to use at initialization, use changeSlowly when updating
	public void ChangeImmediate(float currentValue)
	{
		// Shifting left by half the lost scale times oriWidth makes the bar shrink toward its
		// left: oriXScale 1 and 50 of 100 give scale 0.5 and a shift of 0.25 × oriWidth.
		JO.tmpFloat = currentValue/maxValue*_oriXScale;
		myT2.localScale = new Vector3(JO.tmpFloat, myT2.localScale.y, 1);
		myT2.localPosition = new Vector3(_oriMiddleBarPos.x-(_oriXScale-JO.tmpFloat)/2*oriWidth, _oriMiddleBarPos.y, _oriMiddleBarPos.z);		
		
		// The parameter hides the field, so only the drawn value is reset here and the target
		// currentValue keeps its old value.
		_currentValueBeforeAnimate = currentValue;
	}
	
	
	
	private void _ChangeImmediate(float currentValue)
	{
		JO.tmpFloat = currentValue/maxValue*_oriXScale;
		
		if(myT2 == null)
		{
			GameObject.Destroy(this);
			return;
		}
		
		myT2.localScale = new Vector3(JO.tmpFloat, myT2.localScale.y, 1);
		myT2.localPosition = new Vector3(_oriMiddleBarPos.x-(_oriXScale-JO.tmpFloat)/2*oriWidth, _oriMiddleBarPos.y, _oriMiddleBarPos.z);		
	}
	
	private void _UpdateEnlarging()
	{		
		_currentValueBeforeAnimate += _currentValueDifference/_overHowMuchTime*Time.deltaTime;
		float newValue = _currentValueBeforeAnimate;
		
		// On overshoot the bar snaps exactly to the target, unhooks and goes idle, so the final
		// drawn value never passes currentValue.
		if (newValue > currentValue)
		{
			UpdateControl.myEvent -= _UpdateEnlarging;
			_ChangeImmediate(currentValue);
			_currentValueBeforeAnimate = currentValue;
			_isUpdating = 0;
			return;
		}
		
		_ChangeImmediate(newValue);
	}
	
	private void _UpdateShrinking()
	{		
		_currentValueBeforeAnimate += _currentValueDifference/_overHowMuchTime*Time.deltaTime;
		
		if (_currentValueBeforeAnimate < currentValue)
		{
			UpdateControl.myEvent -= _UpdateShrinking;
			_ChangeImmediate(currentValue);
			_currentValueBeforeAnimate = currentValue;
			_isUpdating = 0;
			return;
		}
		
		_ChangeImmediate(_currentValueBeforeAnimate);
	}
	
	public void destroy()
	{
		UpdateControl.myEvent -= _UpdateEnlarging;
		UpdateControl.myEvent -= _UpdateShrinking;
		GameObject.Destroy(myT.gameObject);
	}
	
	public void Disable()
	{
		UpdateControl.myEvent -= _UpdateEnlarging;
		UpdateControl.myEvent -= _UpdateShrinking;
		_isUpdating = 0;
		myR.enabled = false;
		myR2.enabled = false;
		myR3.enabled = false;
	}
	
	public void Enable()
	{
		myR.enabled = true;
		myR2.enabled = true;
		myR3.enabled = true;
	}
	
}
