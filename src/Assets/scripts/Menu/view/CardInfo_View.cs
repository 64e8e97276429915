using System;
using UnityEngine;

// A card's full status (Prefab_MonsterStatusView) prompted over whatever is on screen, closed by a tap or the back key;
// a NEWCARD prompt also shows the new-card mark. Its view class is the base of the evolve animation's view.
public class CardInfo_View : View
{
	public enum PromptType { NORMAL, NEWCARD }

	public Prefab_MonsterStatusView statusView;
	public GameObject newCard_GO;
	public Button close_Btn;

	static CardInfo_View _shown;
	Action _onClose;

	public static bool isPrompting { get { return _shown != null; } }

	public static void Prompt(Card card, Action onClose = null, PromptType type = PromptType.NORMAL)
	{
		if (_shown != null) _shown._Close();
		_shown = ((GameObject)Instantiate(Resources.Load("General/CardInformation_VP", typeof(GameObject)))).GetComponent<CardInfo_View>();
		_shown._Show(card, onClose, type);
	}

	void _Show(Card card, Action onClose, PromptType type)
	{
		_onClose = onClose;
		transform.position = MenuLayer.dialogLayer_T.position + new Vector3(0f, 0f, 50f);
		statusView.Setup();
		statusView.SetCard(card);
		newCard_GO.SetActive(type == PromptType.NEWCARD);
		close_Btn.onTap += () => {
			AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
			_Close();
		};
		ViewController.SetOverlayCardInfoBackPress(_Close);
		iTween.ScaleFrom(gameObject, Vector3.zero, 0.25f);
	}

	void _Close()
	{
		if (_shown == this) _shown = null;
		close_Btn.CleanEvents();
		ViewController.SetOverlayCardInfoBackPress(null);
		Destroy(gameObject);
		if (_onClose != null) _onClose();
	}
}
