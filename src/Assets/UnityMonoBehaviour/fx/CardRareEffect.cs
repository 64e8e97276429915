using UnityEngine;

/// <summary>
/// Fades the sprite out over time seconds. Alpha reaches 1 at that point and keeps growing after
/// it.
/// </summary>
public class CardRareEffect : MonoBehaviour {
	
	public tk2dSprite	Sprite_tkS;
	public float 		time;
	public float 		alpha;
	
	// Update is called once per frame
	void Update () {
		alpha += Time.deltaTime / time;
		Sprite_tkS.color = new Color (1f, 1f, 1f, 1f - alpha);
	}
}
