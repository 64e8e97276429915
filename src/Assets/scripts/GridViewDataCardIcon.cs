/*
 * Fills one grid cell from a DataCardIcon. Init first hides every overlay, then picks by the
 * data's type: a CardIcon for card types, or a MenuIcon with a fixed index for the others. It ends
 * by letting the data's initAction adjust the cell. One CardIcon and one MenuIcon are created
 * lazily under container_GO on first need and then reused by later Init calls, with only one of
 * the two active at a time. Reset puts handlers, mid text, selectability and visibility back to a
 * known state so a reused cell starts clean.
 */
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// 這個grid的用法是
/// 可以顯示monster card
/// 可以顯示menu icon 例如 取消menu,combindmenu
/// </summary>
public class GridViewDataCardIcon : GridOption
{
	[Serializable]
	public class AddOn
	{
		public GameObject myFav;
		public GameObject selected_GO;
		public TextContent topText_TC;
		public TextContent midText_TC;
		public TextContent BotText_TC;
		public tk2dSprite textBackground_Sprite;
		public GameObject new_GO;
	}
	public AddOn addOn;
	DataCardIcon _dci;
	CardIcon _cardIcon;
	MenuIcon _menuIcon;
	public GameObject container_GO;
	
	public bool canSelect = true;
	
	/// <summary>
	/// Views where a new card shows the new_GO marker; in any other current view the marker stays
	/// hidden even for a new card.
	/// </summary>
	ViewIndex[] _viewsWhiteList = new ViewIndex[] {
		ViewIndex.INVENTORY_TAB_LIST,
		ViewIndex.INVENTORY_SELL,
		ViewIndex.INVENTORY_UPGRADE_SELECTION_MULTI_VIEW,
		ViewIndex.INVENTORY_UPGRADE_SELECTION_SINGLE_VIEW,
		ViewIndex.TEAM_SELECTION_MULTI,
		ViewIndex.TEAM_SELECTION_SINGLE,
		ViewIndex.INVENTORY_HELPERSELECTION
	};
	
	/// <summary>
	/// Handlers attached by an earlier use of this cell are dropped here. Transparent and Dim only
	/// reach a card icon that already exists, so on a cell that has only shown menu icons they do
	/// nothing.
	/// </summary>
	public void Reset()
	{
		if(PresetAnimation.heartBeatText_M!=null)
			addOn.midText_TC.SetSharedMaterial(PresetAnimation.heartBeatText_M);

		
		onTap = null;
		onLongTap = null;
		
		addOn.midText_TC.SetColorText(Locale.t("LABEL_83"),new Color(1f,1f,0f,1f));
		addOn.BotText_TC.removeSharedMaterial();
		
		canSelect = true;
		Transparent(false);
		Dim(false);
		Show();
	}
	
	public override void Setup()
	{
		addOn.midText_TC.SetSharedMaterial(PresetAnimation.heartBeatText_M);
		addOn.BotText_TC.removeSharedMaterial();
	}
	
	public override void Init (object data)
	{
		this.data = data;
		Show();
		// data is stored before the cast, and the cast throws if data is not a DataCardIcon.
		_dci = (DataCardIcon)data;
		
		// Every overlay starts hidden on each Init; initAction, run last, is the place a caller
		// can turn them back on.
		addOn.myFav.renderer.enabled = false;
		addOn.selected_GO.SetActive(false);
		addOn.topText_TC.gameObject.SetActive(false);
		addOn.midText_TC.gameObject.SetActive(false);
		addOn.BotText_TC.gameObject.SetActive(false);


		switch(_dci.type) {
		case DataCardIcon.Type.NONE:
			_SetupMenuIcon(9);
			addOn.textBackground_Sprite.renderer.enabled = false;
			break;
		case DataCardIcon.Type.INVENTORY_CARD:
		case DataCardIcon.Type.MONSTER_CARD:
		case DataCardIcon.Type.GALLERY:
			_SetupCardIcon(_dci.card);
			addOn.textBackground_Sprite.renderer.enabled = true;
			break;
		case DataCardIcon.Type.REMOVE:
			_SetupMenuIcon(11);
			addOn.textBackground_Sprite.renderer.enabled = false;
			break;
		case DataCardIcon.Type.ADD:
			addOn.textBackground_Sprite.renderer.enabled = false;
			_SetupMenuIcon(21);
			break;
		case DataCardIcon.Type.UNSEEN:
			addOn.textBackground_Sprite.renderer.enabled = false;
			_SetupMenuIcon(10);
			break;
		}
		
		// Runs after the switch so the callback sees the icon already built and can override
		// anything set above.
		if(_dci.initAction!=null) _dci.initAction(_dci,this);
	}
	
	void _SetupCardIcon(Card card)
	{
		if(_cardIcon!=null) _cardIcon.gameObject.SetActive(true);
		if(_menuIcon!=null) _menuIcon.gameObject.SetActive(false);
		
		// The first card creates the icon and makes it passThrough; later cards re-init the same
		// instance instead of adding another under container_GO.
		if(_cardIcon==null) {
			_cardIcon = CardIcon.Create(card,container_GO.transform);
			_cardIcon.passThrough = true;
		} else {
			_cardIcon.Init(card);
		}
		
		if(card.bookmark && card.showBookmark) {
			addOn.myFav.renderer.enabled = true;
		} else {
			addOn.myFav.renderer.enabled = false;
		}
		
		
		// The marker needs both a new card and a current view in _viewsWhiteList.
		if(card.isNew && _viewsWhiteList.Contains(ViewController.currentViewIndex)) {
			addOn.new_GO.SetActive(true);
		} else {
			addOn.new_GO.SetActive(false);
		}
		
	}
	void _SetupMenuIcon(int index)
	{
		if(_menuIcon!=null) _menuIcon.gameObject.SetActive(true);
		if(_cardIcon!=null) _cardIcon.gameObject.SetActive(false);
		
		if(_menuIcon==null) {
			_menuIcon = MenuIcon.Create(index,container_GO.transform);
		} else {
			_menuIcon.Init(index);
		}
		
		
		// Menu icons never show the new marker.
		addOn.new_GO.SetActive(false);
		
	}
	
	public override void Show ()
	{
		collider.enabled = true;
		enable = true;
		container_GO.SetActive(true);
	}
	public override void Hide ()
	{
		collider.enabled = false;
		container_GO.SetActive(false);
	}
	
	public void Transparent(bool isTransparent)
	{
		if(_cardIcon!=null) {
			_cardIcon.SetTransparent(isTransparent);
		}
	}
	
	public void Dim(bool isDim)
	{
		if(_cardIcon!=null) {
			_cardIcon.SetDarken(isDim);
		}
	}
}
