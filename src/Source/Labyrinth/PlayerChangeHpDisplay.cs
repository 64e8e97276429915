/*
 * Shows an animated number for HP lost or gained: the value counts toward a target, the text
 * pulses in scale, and it fades in and out through an AnimateOnce_Alpha. The base class places the
 * text, counts the number and resets it. PlayerGetDamageDisplay adds a rise-and-fade ending, and
 * PlayerGetHealDisplay adds a delayed ending that further heals can hold back. Each subclass calls
 * Init in Awake and drives count, scale and motion from its own Update, which runs only while the
 * component is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PlayerChangeHPDisplay : MonoBehaviour
{

	public float currentDisplay;
	public float aimDisplay;

	public float changeRate; // > 0 = deteriorate
	public Renderer myR;
	public Transform myT;
	public JText myText;

	protected AnimateOnce_Alpha myPhaseInOutHandler;

	protected void Init()
	{
		myR = renderer;
		myT = transform;
        
        // Centred horizontally, at -0.42244 of the screen height, on the text layer's z.
        myT.position = new Vector3(GUILibObject.width / 2f, -0.42244f * GUILibObject.height, GUILib.getLayerZPos(GUIDepthLayer.textLayer));
        
		myText = GetComponent<JText>();
		// Starts the fade handler with a near-instant fade to alpha 0, so the text begins
		// invisible.
		myPhaseInOutHandler = gameObject.AddComponent<AnimateOnce_Alpha>().init(0f, 0.01f, AniEndAction.disableScript, null) as AnimateOnce_Alpha;

		currentDisplay = 0;
		aimDisplay = 0;
		myR.enabled = false;
		enabled = false; 
	}

	/// <summary>
	/// Adds to the target and recomputes the rate from the remaining gap so that it closes in
	/// LOND_HPCHNAGESCALING (0.46 s): from 0 toward 92 the rate is 200 per second. A second amount
	/// arriving before the target is reached restarts the 0.46 s window.
	/// </summary>
	public void GainAmount(float amount)
	{
		aimDisplay += amount;
		changeRate = (aimDisplay - currentDisplay) / TimeConfig.LOND_HPCHNAGESCALING;
	}

	/// <summary>
	/// Steps currentDisplay toward aimDisplay by changeRate × frame time, clamping at the target so
	/// the exact equality check stops further steps; at 200 per second a 0.016 s frame adds 3.2 and
	/// shows "+3". A negative rate shows the number with its own minus sign.
	/// </summary>
	public void UpdateDamp()
	{
		if (currentDisplay == aimDisplay)
			return;

		currentDisplay += changeRate * Time.deltaTime;
		

		if (changeRate > 0 && currentDisplay > aimDisplay)
			currentDisplay = aimDisplay;
		else if (changeRate < 0 && currentDisplay < aimDisplay)
			currentDisplay = aimDisplay;

		if (changeRate > 0)
			myText.text = "+" + (int)currentDisplay;
		else
			myText.text = "" + (int)currentDisplay;
	}
	
	

	public void Reset()
	{
		currentDisplay = 0;
		aimDisplay = 0;
	}

	public int GetCurrentValue()
	{
		return (int)currentDisplay;
	}

}



//维持过程中会变化
//**介绍：获得伤害或回复时候显示的数字
//**方法：包含数字跳动,缩放
//**设计：伤害数字是在玩家英雄下方，生命数字是在生命值里面
public class PlayerGetDamageDisplay : PlayerChangeHPDisplay
{

	public Vector3 oPos; 
	Vector3 currentPos;
	
	bool rising;
	bool disappearing;

	float risingSpeed = 0.6f;
	float risingCount;

	public Vector3 oScal;
	public float scalingCount;
	public bool isScaling;
	public float aimScaling = 0.15f;

	void Awake()
	{
		Init();
		currentPos = oPos = myT.position;
		oScal = myT.localScale;
	}

	public void GainDamage(int damage)
	{
		myR.enabled = true;
		enabled = true;
		GainAmount(damage);
		isScaling = true;
		scalingCount = 0;

		if (myR.material.color.a == 0) // must be an exclem here, think about why~
		{
			myPhaseInOutHandler.init(1f, 0.3f, AniEndAction.disableScript);
		}
	}

	//Ending is to fly to the aim position and disappear
	public void EndAllDamage()
	{
		// Starts the ending; UpdateRising does the rest.
		rising = true;
		disappearing = false;
		risingCount = 0;
	}

	/// <summary>
	/// Moves the text up 0.6 units per second; after 0.5 s it starts a single 0.3 s fade-out,
	/// guarded by disappearing, whose end calls EndDisplay.
	/// </summary>
	public void UpdateRising(float dT)
	{
		if (!rising) return;

		risingCount += Time.deltaTime;

		currentPos.y += risingSpeed * dT;
		myT.position = currentPos;

		// reach the first spot, start to disapper
		if (risingCount > 0.5f && !disappearing)
		{
			myPhaseInOutHandler.init(0f, 0.3f, AniEndAction.disableScript, EndDisplay);
			disappearing = true;
		}
	}

	/// <summary>
	/// Scale is oScal × (1 + cos(t / 0.46 × π/2)): double size at the start, about 1.71 at 0.23 s
	/// and about 1 at 0.46 s, where scaling ends.
	/// </summary>
	public void UpdateScaling(float dT)
	{
		if (!isScaling) return;

		scalingCount += dT;
		float oriX = scalingCount / (TimeConfig.LOND_HPCHNAGESCALING);
		float amount = 1 + Mathf.Cos(oriX * 3.14f / 2f);
		transform.localScale = oScal * (amount);

		if (oriX > 1)
		{
			EndScaling();
		}
	}

	/// <summary>
	/// Ends the pulse and sets the count to its target, which also stops UpdateDamp's steps.
	/// </summary>
	public void EndScaling()
	{
		isScaling = false;
		currentDisplay = aimDisplay;
	}

	/// <summary>
	/// Returns the text to its start position, zeros the count and hides it until the next
	/// GainDamage.
	/// </summary>
	void EndDisplay(Transform t = null)
	{
		currentPos = oPos;
		myT.position = currentPos;
		Reset();
		rising = false;
		enabled = false;
		myR.enabled = false;
	}

	/// <summary>
	/// Count first, then scale, then rise.
	/// </summary>
	void Update()
	{
		float dT = Time.deltaTime;
		UpdateDamp();
		UpdateScaling(dT);
		UpdateRising(dT);
	}
}



//维持过程中会变化
//**介绍：获得伤害或回复时候显示的数字
//**方法：包含数字跳动,缩放
//**设计：伤害数字是在玩家英雄下方，生命数字是在生命值里面
public class PlayerGetHealDisplay : PlayerChangeHPDisplay
{

	public Vector3 oScal;
	public float scalingCount;
	public bool isScaling;
	public bool haveCoroutineToEnd;
	public bool blockEnd;
	public float aimScaling = 0.15f;

	void Awake()
	{
		Init();
		oScal = myT.localScale;
	}

	/// <summary>
	/// The first heal fades the text in; with directHeal, the end of that fade schedules EndDisplay
	/// 0.1 s later. While such an end is pending, each further heal blocks the end for 0.2 s
	/// instead of fading in again.
	/// </summary>
	public void GetHeal(float amount, bool directHeal = false)
	{
		if (amount < 1)
			myText.text = "+" + (int)currentDisplay;

		myR.enabled = true;
		enabled = true;
		GainAmount(amount);
		isScaling = true;
		scalingCount = 0;

		if (!haveCoroutineToEnd)
		{
			if (!directHeal)
			{
				myPhaseInOutHandler.init(1f, 0.3f, AniEndAction.disableScript);
			}
			else if (directHeal)
			{
				haveCoroutineToEnd = true;
				myPhaseInOutHandler.init(1f, 0.3f, AniEndAction.disableScript, EndDisplayWithWait);
			}
		}
		else
		{
			blockEnd = true;
			// UnBlockEnd runs on CoroutineControl.instance, so StopAllCoroutines on this component
			// does not cancel it.
			CoroutineControl.instance.StartCoroutine(UnBlockEnd());
		}
	}

	System.Collections.IEnumerator UnBlockEnd()
	{
		yield return new WaitForSeconds(0.2f);
		blockEnd = false;
	}

	public void UpdateScaling(float dT)
	{
		if (!isScaling) return;

		scalingCount += dT;
		float oriX = scalingCount / (TimeConfig.LOND_HPCHNAGESCALING);
		float amount = 1 + Mathf.Cos(oriX * 3.14f / 2f);
		transform.localScale = oScal * (amount);

		if (oriX > 1)
		{
			EndScaling();
		}
	}

	public void EndScaling()
	{
		isScaling = false;
	}

	/// <summary>
	/// Fades out and then resets, unless a recent heal blocks the end; in that case CheckCanEnd
	/// polls every 0.1 s on CoroutineControl until the block clears. StopAllCoroutines cancels a
	/// pending _EndDisplay started on this component.
	/// </summary>
	public void EndDisplay(Transform t = null)
	{
		if (!blockEnd)
		{
			if (haveCoroutineToEnd)
			{
				StopAllCoroutines();
				haveCoroutineToEnd = false;
			}

			myPhaseInOutHandler.init(0f, 0.3f, AniEndAction.disableScript, ResetAll);
		}
		else
		{
			CoroutineControl.instance.StartCoroutine(CheckCanEnd());
		}
	}

	/// <summary>
	/// Skips the fade and resets at once.
	/// </summary>
	public void ForceEndDisplay()
	{
		if (haveCoroutineToEnd)
		{
			StopAllCoroutines();
			haveCoroutineToEnd = false;
		}

		ResetAll();
	}

	System.Collections.IEnumerator CheckCanEnd()
	{
		while (blockEnd)
		{
			yield return new WaitForSeconds(0.1f);
		}

		if (haveCoroutineToEnd)
		{
			StopAllCoroutines();
			haveCoroutineToEnd = false;
		}

		myPhaseInOutHandler.init(0f, 0.3f, AniEndAction.disableScript, ResetAll);
	}

	public void EndDisplay(float time)
	{
		StartCoroutine(_EndDisplay(time));
	}

	public System.Collections.IEnumerator _EndDisplay(float time)
	{
		yield return new WaitForSeconds(time);
		EndDisplay();
	}

	public void EndDisplayWithWait(Transform t)
	{
		StartCoroutine(_EndDisplay(0.1f));
	}

	/// <summary>
	/// Restores the base scale, zeros the count and hides both the text and the component.
	/// </summary>
	public void ResetAll(Transform t = null)
	{
		Reset();
		myT.localScale = oScal;
		enabled = false;
		myR.enabled = false;
	}

	void Update()
	{
		float dT = Time.deltaTime;
		UpdateScaling(dT);
		UpdateDamp();
	}
}
