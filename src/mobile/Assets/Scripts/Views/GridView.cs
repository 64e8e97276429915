/*
 * Base for screens showing a GridPrefab: adds a title-bar button that opens SortingOptions, snaps
 * the grid to the top after any sorting choice, forwards grid taps to OnItemTapped and returns the
 * grid's slide time from WalkIn and WalkOut.
 */
using UnityEngine;
using System.Collections.Generic;


public abstract class GridView : View{
	
	protected GridPrefab gridPrefab = null;

	public abstract void OnItemTapped(object data, GridOption gridOption);
	
	public override void SetupTitleBar(){
		base.SetupTitleBar();
		titleBar.haveButton = true;
		titleBar.SetButtonIcon(MenuTitleBar.ButtonType.LIST);
		titleBar.SetButtonAction(() =>{
			SortingOptions.Prompt();
		});
		
		List<SortingOptions.Option> l = _CreateSortingOptions();
		foreach(SortingOptions.Option lo in l){
			// Appended, so the jump to the top runs after the option's own action.
			lo.action += () =>{
				gridPrefab.ForceTop();
			};
		}
		SortingOptions.Setup(l);
	}
	
	protected virtual List<SortingOptions.Option> _CreateSortingOptions(){
		List<SortingOptions.Option> l = new List<SortingOptions.Option>();
		return l;
	}
	
	public override bool PreWalkIn(){
		if(gridPrefab != null){
			titleBar.SetGoTopAction(() => { gridPrefab.goTop(); } );
			gridPrefab.onItemTapped += OnItemTapped;
		}
		return base.PreWalkIn();
	}
	
	/// <summary>
	/// The base still walks in, but the grid's slide time is what callers wait on.
	/// </summary>
	public override float WalkIn(){
		if(gridPrefab == null){
			return base.WalkIn();
		}
		base.WalkIn();
		return gridPrefab.WalkIn();
	}
	
	public override float WalkOut(){
		if(gridPrefab == null){
			return base.WalkOut();
		}
		base.WalkOut();
		return gridPrefab.WalkOut();
	}
	
	protected virtual ListViewAdapter CreateGridViewBasicAdapter(List<Card> cardList)
	{
		var adapter = new ListViewAdapter();
		return adapter;
	}
}
