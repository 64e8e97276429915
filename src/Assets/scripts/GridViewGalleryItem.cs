/*
 * Shows one gallery cell for a Card, labelled with its monsterId. A monster the user has seen
 * shows its card, made transparent unless the monster is also collected. An unseen monster shows
 * an empty card with menu icon index 10. Both icons are created on first property access under
 * container and reused after that.
 */
using UnityEngine;
using System;

public class GridViewGalleryItem : GridOption
{
	CardIcon _cardIcon;
	MenuIcon _menuIcon;
	
	public TextContent number_TC;
	
	public GameObject container;
	
	CardIcon cardIcon
	{
		get
		{
			if(_cardIcon==null)
				_cardIcon = CardIcon.Create(null,container.transform);

			return _cardIcon;
		}
	}
	MenuIcon menuIcon
	{
		get{
			if(_menuIcon==null)
				_menuIcon = MenuIcon.Create(-1,container.transform);
			return _menuIcon;
		}
	}
	
	public override void Setup ()
	{
	}
	
	public override void Init (object data)
	{
		// The as-cast gives null for data that is not a Card, and reading card.monsterId then
		// throws.
		Card card = data as Card;
		number_TC.Text = Locale.t("LABEL_47",new string[] {"@num",card.monsterId.ToString()});
		if(Game.runtimeData.user.appearedMonsterIds.Contains(card.monsterId)) {
			cardIcon.Init(card);
			menuIcon.Init(-1);
			
			if(Game.runtimeData.user.collectedMonsterIds.Contains(card.monsterId))
				cardIcon.SetTransparent(false);
			else
				cardIcon.SetTransparent(true);
		} else {
			cardIcon.Init();
			menuIcon.Init(10);
		}
	}
	
	public override void Hide ()
	{
		container.SetActive(false);
	}
	public override void Show ()
	{
		container.SetActive(true);
	}

}
