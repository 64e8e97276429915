using System;
using System.Collections.Generic;
using UnityEngine;

// What can be done with a tapped card (view its info, upgrade, select it, ...): an overlay over the current view
// with the card's basic info, its owner when there is one, and a row per option (laid out as the battle's main menu).
public class CardOptions_View : View
{
	// dismiss: the overlay closes before the option's action runs (it leads elsewhere); otherwise it stays beneath.
	public class Option : Overlay_GamePlay_MainMenu_View.Option
	{
		public bool dismiss;

		public Option(string title, Action action, bool dismiss = false) : base(title, action)
		{
			this.dismiss = dismiss;
		}
	}

	public Overlay_CardOptions_UserInfo userInfo;
	public Overlay_CardOptions_BasicInfo basicInfo;
	public GameObject optionsContainer_GO;
	public float cardOptionPadding;

	static CardOptions_View _shown;

	public static void Prompt(BaseUser user, Card card, List<Option> options)
	{
		if (_shown != null) _shown._Close();
		_shown = ((GameObject)Instantiate(Resources.Load("General/CardOptions_VP", typeof(GameObject)))).GetComponent<CardOptions_View>();
		_shown._Show(user, card, options);
	}

	void _Show(BaseUser user, Card card, List<Option> options)
	{
		transform.position = MenuLayer.dialogLayer_T.position + new Vector3(0f, 0f, 100f);
		userInfo.gameObject.SetActive(user != null);
		userInfo.SetCard(user);
		basicInfo.Setup();
		basicInfo.SetCard(card);

		options = new List<Option>(options);
		options.Add(new Option(Locale.t("LABEL_CANCEL"), null, true));
		float y = 0f;
		foreach (Option option in options) {
			Option o = option;
			ScrollMenuOptionCardOption row = ScrollMenuOptionCardOption.Create(o.title, () => {
				AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
				if (o.dismiss) _Close();
				if (o.action != null) o.action();
			});
			row.transform.parent = optionsContainer_GO.transform;
			row.transform.localPosition = new Vector3(0f, y, 0f);
			y -= row.collider.bounds.size.y + cardOptionPadding;
		}
		ViewController.SetOverlayCardOptionBackPress(_Close);
	}

	void _Close()
	{
		if (_shown == this) _shown = null;
		ViewController.SetOverlayCardOptionBackPress(null);
		Destroy(gameObject);
	}
}
