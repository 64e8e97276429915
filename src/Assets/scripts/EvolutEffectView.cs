/*
 * Writes card_Alpha into card_Mat's alpha every frame while the value isn't exactly 1.
 */
using UnityEngine;

public class EvoluteEffectView : CardInfo_View
{
	public Material card_Mat;
	public float card_Alpha = 0;
	private void Update () {
		if(card_Alpha != 1)
		{
			card_Mat.color = new Color(1,1,1,card_Alpha);
		}
	}
}
