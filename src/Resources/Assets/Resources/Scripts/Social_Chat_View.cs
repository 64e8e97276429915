/*
 * Fills a container with three name prefabs, each showing 100 characters picked at random from the
 * font's character set. The prefabs are stacked downward from y 250, with each one's height plus
 * 50 as spacing. The left and right title buttons tween the container up or down by 200 units over
 * 0.25 s, and WalkIn puts it back at containerPos.
 */
using UnityEngine;

public class Social_Chat_View : View {

	/* PUBLIC */
	public GameObject container;
	/// <summary>
	/// Start position the container is reset to on every WalkIn, which undoes earlier scrolling.
	/// </summary>
	public Vector3 containerPos; 
	
	public GameObject p_Name;
	public tk2dFontData usedFont; 
	/* PRIVATE */
	private GameObject tmp;
	private int _MAX_NUMBER = 3;
	private int _MAX_CHAR = 100;
	/* OVERRIDES */
	public override void Setup () {
		base.Setup ();
		_titleName = "Testing";
		_leftBtnName = "UP";
		_rightBtnName = "DOWN";
		
		// Existing children are destroyed first so that a repeated Setup does not stack a second
		// set of prefabs.
		foreach( Transform child in container.transform ) {
			Destroy(child.gameObject);
		}
		
		float tmpY = 250f;
		for(int i = 0; i < _MAX_NUMBER; i++) {
			tmp = Instantiate(p_Name) as GameObject;
			Name_Prefab np = tmp.GetComponent<Name_Prefab>();
			
			string aText = string.Empty;
			for(int j = 0; j < _MAX_CHAR; j++) {
				// Random.Range with int bounds excludes the upper bound, so the index falls in 0
				// to charDict.Count − 1 before being mapped to a key.
				char aChar = (char)usedFont.getKeys(Random.Range(0, usedFont.charDict.Count)); 
				aText += aChar;
			}
			
			np.SetUpTextMesh(aText, TextType.SOCIAL_CHAT);
			
			tmp.transform.parent = container.transform;
			tmp.transform.localPosition = new Vector3(0, tmpY);
			
			// Moves the next prefab below this one. For example, a first prefab 40 high at y 250
			// puts the second at 250 − 90 = 160.
			tmpY -= np.size.y + 50;
		}
		
	}
	
	public override float WalkIn () {
		container.transform.localPosition = containerPos;
		return base.WalkIn ();
	}

	
	public override void BackPressed () {
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		ViewController.SwitchView( ViewIndex.SOCIAL_MENU);
	}
	
	public override void RightPressed () {
		iTween.MoveTo(container.gameObject, iTween.Hash("y", container.transform.localPosition.y - 200, "islocal", true, "time", 0.25));
	}
	
	public override void LeftPressed () {
		iTween.MoveTo(container.gameObject, iTween.Hash("y", container.transform.localPosition.y + 200, "islocal", true, "time", 0.25));
	}
}
