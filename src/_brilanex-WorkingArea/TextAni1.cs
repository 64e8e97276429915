/*
 * Drives a combo counter display. Change shows a one- or two-digit combo number, advances comboNum
 * to switch the fire particle effects, and counts the power-up percentage up; FadeOut and
 * EndEffect end and reset the display. Start gathers the digit, power-up, label and background
 * renderers into index-based arrays and calls EndEffect, so everything is hidden until the first
 * Change. The percentage animation subscribes EffectUpdate to UpdateControl.myEvent and
 * unsubscribes it 0.2 seconds later.
 */
using UnityEngine;
using System.Collections;

public class TextAni1 : MonoBehaviour 
{
	private const float LETTER_APPEAR_TIMEDIFFERENCE = 0.02f,
	MOVEDOWN_ANITIME = 0.07f;
	
	public tk2dTextMesh jTextSeparate;
	public tk2dTextMesh jTextSeparate2;
	public tk2dTextMesh powerUpText;
	public tk2dTextMesh[] comboTextArray = null;
	public tk2dSprite tk2d_bg;
	public tk2dTextMesh combo_GO;
	public GameObject comboBg_GO;	
	public string nextText;
	public Color color, comboColor;
	public ParticleSystem FireEffect_PS, FireEffect10Combo_PS;
	public float oscale;
	/// <summary>
	/// Set in Start, so it is null until this object's Start has run.
	/// </summary>
	public static TextAni1 intanse;
	public Renderer[] textRender = null;
	public Animation[] textAnimation = null;
	public One_Number oneNumber1;
	public One_Number oneNumber2;
	public ComboPowerUpAnimation comboPowerUpAnimate;
	bool _enableRenderer;
	public float jumpFactor;
	public int comboNum, comboCount;
	public float power;
	
	void Awake () 
	{
		FireEffect_PS.Stop();
		FireEffect10Combo_PS.Stop();
	}
	
	void Start () 
	{
		intanse = this;
		oscale = powerUpText.transform.position.y;
		// Index layout used throughout: 0 is the leading digit, 1 the last digit, 2 the power-up
		// text; textRender adds 3 for the combo label and 4 for the background, and only the first
		// three textAnimation slots are filled.
		comboTextArray = new tk2dTextMesh[3];
		textRender = new Renderer[5];
		textAnimation = new Animation[4];
		comboTextArray[0] = jTextSeparate;
		comboTextArray[1] = jTextSeparate2;
		comboTextArray[2] = powerUpText;
		tk2d_bg = GetComponent<tk2dSprite>();
		oneNumber1 = comboTextArray[0].GetComponent<One_Number>();
		oneNumber2 = comboTextArray[1].GetComponent<One_Number>();
		comboPowerUpAnimate = comboTextArray[2].GetComponent<ComboPowerUpAnimation>();
		for(int i = 0; i < 3; i++)
		{
			textRender[i] = comboTextArray[i].renderer;
			textAnimation[i] = comboTextArray[i].animation;
		}
		textRender[3] = combo_GO.renderer;
		textRender[4] = comboBg_GO.renderer;
		EndEffect ();
	}
	
	/// <summary>
	/// Shows the last digit, the label and the background; the leading digit and the power-up text
	/// keep their current state.
	/// </summary>
	public void enableRenderer()
	{
		textRender[1].enabled = true;
		textRender[3].enabled = true;
		textRender[4].enabled = true;
	}

	public void Change(string text)
	{		
		nextText = text;
		// Both digit animations are stopped, so for one-character text the leading digit's
		// animation stays stopped.
		textAnimation[0].Stop();
		textAnimation[1].Stop();
		
		if(nextText.Length != 1)
		{
			textRender[0].enabled = true;
			comboTextArray[0].animation.Play("10_Number");
			oneNumber1.EnableUpdate2();
		}
		textRender[1].enabled = true;

		textAnimation[1].Play("1_Number");

		// Each Change counts as one combo step in Step3, whatever text is shown.
		Step3();
		// Only the first two characters are shown: "7" sets just the last digit, "12" sets 1 and
		// 2, and any third character is ignored.
		if (nextText.Length == 1)
		{
			comboTextArray[1].text = nextText.Substring(0, 1);
		}
		else
		{
			comboTextArray[0].text = nextText.Substring(0, 1);
			comboTextArray[1].text = nextText.Substring(1, 1);
			comboTextArray[0].enabled = true;
		}
		comboTextArray[0].Commit();
		comboTextArray[1].Commit();

		oneNumber2.EnableUpdate2();
		comboTextArray[2].text = "+0%";
		CheckPowerUpPercent();
	}

	public void ChangePowerUpText(string text)
	{
		powerUpText.text = text;
	}

	void Step2(Transform t = null)
	{
		Step3();
	}

	/// <summary>
	/// comboNum goes up by one per call, and effects change only at exact counts. At 4, if the base
	/// fire is not already playing, it starts at rate 35 and the 10-combo fire stops. At 7 the base
	/// rate becomes 17 and the 10-combo fire plays at 15. At 9 the 10-combo fire goes to 30 and the
	/// base stops. Other counts keep the current effects.
	/// </summary>
	void Step3()
	{
		int add = 0;
		add += 1;
		
		comboNum += add;
		
		if (comboNum > 6)
		{	
			
			if (comboNum == 7)
			{
				FireEffect_PS.emissionRate = 17;
				FireEffect10Combo_PS.emissionRate = 15;
				FireEffect10Combo_PS.Play();
			}
			
			if (comboNum == 9)
			{
				FireEffect10Combo_PS.emissionRate = 30;
				FireEffect10Combo_PS.Play();
				FireEffect_PS.Stop();
			}
			
		}
		else if (!FireEffect_PS.isPlaying && comboNum > 3)
		{
			
			if(comboNum == 4)
			{
				FireEffect_PS.emissionRate = 35;
				FireEffect10Combo_PS.Stop();
				FireEffect_PS.Play();
			}
		}
	}
	
	public void Flash()
	{
		if (comboNum != 0)	
		{
			textAnimation[2].Play("ComboPowerUp");
		}
	}

	/// <summary>
	/// comboCount sets the target percentage; EffectUpdate counts toward it every frame until
	/// DeleteUpdate removes it 0.2 seconds later and sets the exact value.
	/// </summary>
	public void CheckPowerUpPercent()
	{
		comboCount ++;
		if(comboNum > 0)
			comboPowerUpAnimate.PlayEffect();
		
		textRender[2].enabled = true;
		comboTextArray[2].Commit();
		comboPowerUpAnimate.enabled = true;
		UpdateControl.myEvent += EffectUpdate;
		comboPowerUpAnimate.EnableUpdate2();
		StartCoroutine(DeleteUpdate());
	}

	void EffectUpdate()
	{
		// Rises by multiplier × 100 every 0.2 seconds, one combo step per window: with multiplier
		// 1.5 and comboCount 2, power climbs at 750 per second from 150 and is clamped at 300.
		power += Puzzle.comboDamageMultiplier * 100 * Time.deltaTime / 0.2f;
		int fixpowerInt;
		fixpowerInt = (int)power;
		if (fixpowerInt > Puzzle.comboDamageMultiplier * 100 * comboCount)
		{
			power = Puzzle.comboDamageMultiplier * 100 * comboCount;
			fixpowerInt = (int)power;
		}
		ChangePowerUpText("+" + fixpowerInt.ToString() + "%");

	}

	IEnumerator DeleteUpdate()
	{
		// WaitForSeconds counts scaled time, so a paused game delays the final value.
		yield return new WaitForSeconds(0.2f);
		UpdateControl.myEvent -= EffectUpdate;
		power = Puzzle.comboDamageMultiplier * 100 * comboCount;
		int fixpowerInt;
		fixpowerInt = (int)power;
		ChangePowerUpText("+" + fixpowerInt.ToString() + "%");
	}

	public void FadeOut()
	{
		// The fade animation plays only when the multiplier is above 1; the effects stop and the
		// number components are flagged to fade in either case.
		if(Puzzle.comboDamageMultiplier > 1f)
			animation.Play("ComboFadeOut");
		FireEffect_PS.Stop();
		FireEffect10Combo_PS.Stop();
		oneNumber1.fadeOut = true;
		oneNumber2.fadeOut = true;
		comboPowerUpAnimate.fadeOut = true;
	}

	/// <summary>
	/// Resets the counters, power and texts to zero, hides all five renderers and restores the
	/// label and background colours; Start calls it, so this is also the initial state.
	/// </summary>
	public void EndEffect()
	{
		oneNumber1.EnableUpdate();
		oneNumber2.EnableUpdate();
		comboPowerUpAnimate.EnableUpdate();
		comboCount = 0;
		comboNum = 0;
		power = 0;
		comboTextArray[0].text = "0";
		comboTextArray[1].text = "0";
		comboTextArray[2].text = "+0%";
		textRender[3].enabled = false;
		combo_GO.color = new Color(1, 1, 1, 1);
		combo_GO.Commit();
		textRender[4].enabled = false;
		comboTextArray[0].Commit();
		comboTextArray[1].Commit();
		comboTextArray[2].Commit();
		for (int i = 0; i < 3; i++)
		{
			textRender[i].enabled = false;
		}
		tk2d_bg.color = new Color(1, 1, 1, 0.7372549f);
	}
}
