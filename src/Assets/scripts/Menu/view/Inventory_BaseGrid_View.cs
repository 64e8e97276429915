using System.Collections.Generic;
using UnityEngine;

// The card grids (inventory, selections for team, helper, upgrade, sale): five card icons a row from the pooled icons,
// the subclass making the list and dressing and handling each icon, the title bar's button prompting its sortings.
public abstract class Inventory_BaseGrid_View : View
{
	protected GridPrefab gridPrefab;
	protected MenuTitleBarSize _titleSize;
	protected Rect _scrollAreaRect = new Rect(15f, 210f, 625f, 550f);

	// The scroll position kept per view class between visits.
	public abstract void SetStoredPosition(float i);
	public abstract float GetStoredPosition();

	public abstract List<DataCardIcon> CreateDataCardList();
	public abstract void OnItemInit(DataCardIcon data, GridViewDataCardIcon prefab);
	public abstract void OnIconTapped(DataCardIcon data, GridViewDataCardIcon prefab);
	protected abstract List<SortingOptions.Option> _CreateSortingOptions();

	public override void SetupTitleBar()
	{
		base.SetupTitleBar();
		titleBar.haveButton = true;
		titleBar.SetButtonIcon(MenuTitleBar.ButtonType.LIST);
		titleBar.SetButtonAction(SortingOptions.Prompt);
		SortingOptions.Setup(_CreateSortingOptions());
	}

	public override bool PreWalkIn()
	{
		bool result = base.PreWalkIn();
		gridPrefab = GridPrefab.Create(transform, SetStoredPosition);
		gridPrefab.scrollAreaRect = _scrollAreaRect;
		gridPrefab.Setup(_CreateAdapter(), Core.globalPrefab.GridViewDataCardIcon, 5, GetStoredPosition(), Game.runtimeData.inventoryCardsPool);
		gridPrefab.onItemTapped += (data, option) => OnIconTapped((DataCardIcon)data, (GridViewDataCardIcon)option);
		titleBar.SetGoTopAction(() => gridPrefab.goTop());
		return result;
	}

	public override float WalkIn()
	{
		base.WalkIn();
		return gridPrefab.WalkIn();
	}

	// A view whose PreWalkIn turned it away (no card to show) has no grid when it leaves.
	public override float WalkOut()
	{
		if (gridPrefab == null) return base.WalkOut();
		base.WalkOut();
		return gridPrefab.WalkOut();
	}

	// The icons go back to the pool for the next grid.
	public override void WalkedOut()
	{
		if (gridPrefab != null) Game.runtimeData.inventoryCardsPool = gridPrefab.flushOut();
		base.WalkedOut();
	}

	// A new list (after a sorting or a change of cards) in the same grid and place.
	protected void _RefreshList()
	{
		gridPrefab.Refresh(_CreateAdapter());
	}

	ListViewAdapter _CreateAdapter()
	{
		ListViewAdapter adapter = new ListViewAdapter();
		foreach (DataCardIcon data in CreateDataCardList()) {
			data.SetInitAction(OnItemInit);
			adapter.Add(data);
		}
		return adapter;
	}
}
