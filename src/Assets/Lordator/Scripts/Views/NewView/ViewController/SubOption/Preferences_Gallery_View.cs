/*
 * Shows every gallery monster as a grid of card icons. Monsters the user has seen are marked
 * GALLERY and the rest UNSEEN. PreWalkIn rebuilds the adapter and the grid on each entry, reusing
 * the shared card icon pool, and WalkedOut hands that pool back to Game.runtimeData. _SetupIcon
 * labels each icon and fades seen monsters that are not collected. Only seen gallery icons open
 * the card info prompt.
 */
using UnityEngine;

public class Preferences_Gallery_View : GridView {
	public Preferences_Gallery_View(){}
	
	private static float _storedPosition = 0f;

	public override void Setup () {
		base.Setup();

		_titleName = Locale.t("MENU_23");
	}
	
	public override void SetupTitleBar() {
		// Renders the title bar on the top
		titleBar.transform.parent = this.transform;
		// Fixed placement under this view, and the title bar here has no button.
		titleBar.transform.localPosition = new Vector3(640f, -115f, 50f);
		titleBar.Setup(_titleName);
		titleBar.haveButton = false;
	}

	private ListViewAdapter adapter;

	public override bool PreWalkIn () {
		adapter = new ListViewAdapter();
		foreach (Card card in Game.runtimeData.galleryMonsters) {
			DataCardIcon tmpData;
			if (Game.runtimeData.user.appearedMonsterIds.Contains(card.monsterId)) {
				tmpData = new DataCardIcon(DataCardIcon.Type.GALLERY, card.monsterId);
			} else {
				tmpData = new DataCardIcon(DataCardIcon.Type.UNSEEN, card.monsterId);
			}
			// _SetupIcon is registered per icon and later receives the data together with its
			// prefab, so the label and transparency follow each icon's data.
			tmpData.SetInitAction(_SetupIcon);
			adapter.Add(tmpData);
		}

		gridPrefab = GridPrefab.Create(transform, delegate(float position) {
			_storedPosition = position;
		});
		// The pool left by the last visit is passed in so icon prefabs can be reused. WalkedOut
		// stores back what the grid flushes.
		gridPrefab.Setup(adapter, Core.globalPrefab.GridViewDataCardIcon, 5, _storedPosition, Game.runtimeData.inventoryCardsPool);

		return base.PreWalkIn();
	}
	private void _SetupIcon(DataCardIcon data, GridViewDataCardIcon prefab) {
		prefab.addOn.textBackground_Sprite.renderer.enabled = true;
		prefab.addOn.BotText_TC.gameObject.SetActive(true);
		prefab.addOn.BotText_TC.Text = Locale.t("LABEL_47", "@num", data.setupIndex.ToString());
		
		// UNSEEN icons skip this block, so Transparent is not set for them. Seen icons turn opaque
		// only when setupIndex is in collectedMonsterIds.
		if (data.type == DataCardIcon.Type.GALLERY) {
			if (Game.runtimeData.user.collectedMonsterIds.Contains(data.setupIndex)) {	// Monster collected	
				prefab.Transparent(false);
			} else {																	
				prefab.Transparent(true);
			}
		}
	}

	public override void OnItemTapped (object data, GridOption gridOption) {
		DataCardIcon dataCardIcon = (DataCardIcon)data;
		// Any other tap is ignored with no click sound. The null and id > 0 checks come before the
		// card is passed to CardInfo_View.
		if (dataCardIcon.type == DataCardIcon.Type.GALLERY
		    && dataCardIcon.card != null && dataCardIcon.card.monsterId > 0
		    && Game.runtimeData.user.appearedMonsterIds.Contains(dataCardIcon.card.monsterId)) {
			AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
			CardInfo_View.Prompt(dataCardIcon.card, null, CardInfo_View.PromptType.NORMAL);
		}
	}

	public override void BackPressed () {
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		ViewController.SwitchView(ViewIndex.PREFERENCES_MAINMENU);

		base.BackPressed();
	}
	
	public override void WalkedOut () {
		Game.runtimeData.inventoryCardsPool = gridPrefab.flushOut();
		
		base.WalkedOut();
	}
}
