using System;
using System.Collections.Generic;
using UnityEngine;

// A dialog's content, gathered by chained calls and shown through PopUpDialog (PresetDialog.Create makes the common ones).
public class DialogBuilder
{
	public string Title;
	public string Message;
	public string ScrollText;
	public bool AlignCenter;
	public bool ForceBreakByWord;
	public bool haveLoadingImage;
	public List<DialogBuilderButton> Buttons = new List<DialogBuilderButton>();
	public List<GameObject> Prefabs = new List<GameObject>();

	public DialogBuilder() {}

	// A message with an OK button that closes it.
	public DialogBuilder(string message) : this(null, message) {}

	public DialogBuilder(string title, string message)
	{
		Title = title;
		Message = message;
		AddButton(Locale.t("LABEL_OK"));
	}

	public DialogBuilder SetTitle(string title) { Title = title; return this; }

	public DialogBuilder SetMessage(string message) { Message = message; return this; }

	public DialogBuilder SetScrollText(string text) { ScrollText = text; return this; }

	// Shown between the title and the message, scaled to the dialog (icons, a friend's row, cards to sell).
	public DialogBuilder AddSubView(GameObject view) { Prefabs.Add(view); return this; }

	public DialogBuilder AddLoadingImage() { haveLoadingImage = true; return this; }

	// shouldHide: the button closes the dialog; otherwise it stays and the button sleeps CD ms after each tap.
	// replaceBackAction: the back key presses this button (the last one so marked) instead of the one labelled Cancel/Back.
	public DialogBuilder AddButton(string label, Action action = null, bool isLighten = false, bool shouldHide = true,
		float CD = 0f, bool replaceBackAction = false)
	{
		DialogBuilderButton button = new DialogBuilderButton();
		button.label = label;
		button.action = action;
		button.isLighten = isLighten;
		button.shouldHide = shouldHide;
		button.CD = CD;
		button.replaceBackAction = replaceBackAction;
		Buttons.Add(button);
		return this;
	}

	public void Show()
	{
		Show(false);
	}

	// isOwl: the tutorial's owl speaks it (Dialog_Owl; a tap anywhere closes it). isAddHistory is taken from the
	// callers but nothing in the game keeps a dialog history, so it changes nothing.
	public void Show(bool isOwl = false, bool isAddHistory = true)
	{
		PopUpDialog.Create(this, isOwl)?.Show();
	}

	// Swaps the loading image of the dialog on screen (the hints shown while loading) for a button that closes it.
	public static void ReplaceLoadingImage(string label, Action action)
	{
		PopUpDialog.ReplaceLoadingImage(label, action);
	}
}
