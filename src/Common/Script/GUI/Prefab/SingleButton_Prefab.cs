/*
 * Button prefab with a title, a blocked state, a highlight sprite and slide-in and slide-out
 * animations driven by iTween. SetUp clears the blocked state and highlights confirmation-style
 * titles; WalkIn and WalkOut move the button horizontally between ORIGIN_X and TARGET_X while
 * fading it through FadeInUpdate.
 */
using System;
using UnityEngine;

public class SingleButton_Prefab : Button
{
	public tk2dSprite spriteTexture;
	public TextMesh title_TM;
	private bool _isBlocked;
	
public float ORIGIN_X;
	public float TARGET_X;
	
	private static string _LIGHT_NAME = "dialog_short_btn_light";
	/// <summary>
	/// Blocking turns off tap and hover handling and drops the sprite alpha to 0.5; unblocking
	/// restores both and alpha 1.
	/// </summary>
	public bool IsBlocked {
		get{return _isBlocked;}
		set {
			_isBlocked = value;
			if(value){
				this.enable = false;
				this.enableHover = false;
				
				Color C = spriteTexture.color;
				C.a = 0.5f;
				spriteTexture.color = C;
			}else{
				this.enable = true;
				this.enableHover = true;
				
				Color C = spriteTexture.color;
				C.a = 1.0f;
				spriteTexture.color = C;
			}
		}
	}
	
	public void SetUp(string title)
    {
		IsBlocked = false;
		title_TM.GetComponent<TextContent>().Text = title;

        //We want to highlight the button depending on the text that appears on it
		if (title_TM.text.Equals(Locale.t(TextKey.LABEL_OK.ToString())) || title_TM.text.Equals(Locale.t(TextKey.DIALOG_51.ToString())))
		{
			// The match is against localized texts, so which titles get highlighted follows the
			// current language.
			spriteTexture.spriteId = spriteTexture.GetSpriteIdByName(_LIGHT_NAME);
		}
	}
	
	bool _isLighten = false;
	public bool isLighten {
		get{return _isLighten;}
		// Setting false only stores the flag; the sprite is not switched back.
		set {
			_isLighten = value;
			if(value)
			  spriteTexture.spriteId = spriteTexture.GetSpriteIdByName(_LIGHT_NAME);
		}	
	}
	
	public virtual float WalkIn(float delay, float fromX = 0f, float toX = 0f)
	{
		// Zero means "use the default", so an explicit position of exactly 0 cannot be requested
		// and becomes ORIGIN_X or TARGET_X.
		if (fromX == 0f)
			fromX = ORIGIN_X;
		if (toX == 0f)
			toX = TARGET_X;
		
		// Stopping running tweens first keeps an earlier walk from fighting this one.
		iTween.Stop(this.gameObject);
		
		transform.localPosition = new Vector3(fromX, transform.localPosition.y, transform.localPosition.z);
		
		iTween.MoveTo(this.gameObject, iTween.Hash(
			"x" , toX,
			"islocal", true,
			"time", 0.25f,
			"easetype", iTween.EaseType.easeOutCubic,
			"delay", delay
			)
		);
		
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 0f,
			"to", 1f,
			"time", 0.25f,
			"delay", delay,
			"onupdate","FadeInUpdate"
			)
		);
		
		// The returned 0.25 is the tween length without the delay; the walk ends at delay + 0.25.
		return 0.25f;
		
	}
	
	public virtual float WalkOut(float delay, float fromX = 0f, float toX = 0f)
	{
		// Clearing onTap first keeps the departing button from firing its handler; OnFinishMoving
		// is sent when the move ends.
		onTap = null;
		
		if (fromX == 0f)
			fromX = TARGET_X;
		if (toX == 0f)
			toX = ORIGIN_X;
		
		iTween.Stop(this.gameObject);
		
		transform.localPosition = new Vector3(fromX, transform.localPosition.y, transform.localPosition.z);
		
		iTween.MoveTo(this.gameObject, iTween.Hash(
			"x" , toX,
			"islocal", true,
			"time", 0.25f,
			"easetype", iTween.EaseType.easeInCubic,
			"oncomplete", "OnFinishMoving",
			"delay", delay
			)
		);
		
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 1f,
			"to", 0f,
			"time", 0.25f,
			"delay", delay,
			"onupdate","FadeInUpdate"
			)
		);
		
		return 0.25f;
	}
}
