/*
 * Slides a name badge out with a fading title: ShowName fades in after 0.3 s and Dismiss fades out
 * in 0.125 s, and both drive _Animation with a 0 to 1 progress value. Progress is kept in
 * tweenVal, so a new tween starts where the last one stopped. Calling ShowName while the badge is
 * visible dismisses it first and then shows the new title.
 */
using UnityEngine;

public class WorldMap_WorldMap_Name : iMonoBehaviour {
    
	public tk2dSprite badge_Sprite;
    public TextContent name_TC;

	bool isShow = false;
	float tweenVal = 0f;
	float targetX;

	
	/* Public Functions */
	#region Public Functions
	public void ShowName(string title)
	{
		if(isShow)
		{
			this.Dismiss(() => {
				this.ShowName(title);
			});
		}
		else
		{
			name_TC.Text = "<color=#341205FF>" + title + "</color>";
			// The slide distance is the text width plus 90; for example, a width of 160 gives
			// targetX 250.
			targetX = 90f + name_TC.textmesh.renderer.bounds.size.x;
			
			this.isShow = true;
			
			iTween.Stop(this.gameObject);
			
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"delay", 0.3f,
				"from", this.tweenVal,
				"to", 1.0f,
				"time", 0.25f,
				"onupdate", (System.Action<object>)(newVal =>
				{
					this._Animation((float)newVal);
				})
			));
		}
	}
	
	
	public void Dismiss(System.Action onComplete = null)
	{
		iTween.Stop(this.gameObject);
		
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", this.tweenVal,
			"to", 0.0f,
			"time", 0.125f,
			"onupdate", (System.Action<object>)(newVal =>
			{
				this._Animation((float)newVal);
			}),
			"oncomplete", (System.Action<object>)(newVal => 
			{
				this.isShow = false;
				
				if(onComplete != null)
					onComplete();
			})
		));
	}
	#endregion Public Functions
	
	
	/* Local Functions */
	#region Local Functions
	void _Animation(float val)
	{
		this.tweenVal = val;
		
		// At val 0.5 with targetX 250 the badge sits at x = -125 with alpha 0.45; badge alpha tops
		// out at 0.9, while the text reaches 1.
		float posX = -1f * this.targetX * val;
		float alpha = 0.9f * val;
		
		badge_Sprite.transform.localPosition = new Vector3(posX, badge_Sprite.transform.localPosition.y, badge_Sprite.transform.localPosition.z);
		badge_Sprite.color = new Color(1f, 1f, 1f, alpha);
		
		name_TC.renderer.material.color = new Color(1f, 1f, 1f, val);
	}
	#endregion Local Functions
}
