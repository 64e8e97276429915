using UnityEngine;

// The draw machine's view (DrawCardEffect2 does the drawing); in the tutorial a finger shows the card's pull until
// the card is drawn.
public class DrawCard_FriendDraw_View : View
{
	static GameObject _finger;

	public override void WalkedIn()
	{
		if (Game.tutorialMode) {
			_finger = (GameObject)Instantiate(Core.globalPrefab.Finger);
			_finger.transform.position = MenuLayer.dialogLayer_T.position + new Vector3(320f, -300f, -200f);
		}
		base.WalkedIn();
	}

	public static void KillFinger()
	{
		if (_finger != null) Destroy(_finger);
		_finger = null;
	}
}
