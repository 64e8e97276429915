/*
 * Abstract view that lays out the GameObjects in _items as a grid inside a container and makes it
 * scrollable when the grid is taller than the canvas. A subclass fills _items and calls buildView,
 * which measures the first item, computes margins and row count, positions every item and creates
 * an iScroll when needed. Touch events drive that iScroll: finger-down on the drag button
 * subscribes to global finger moves, and the global finger-up unsubscribes. Update advances the
 * scroll each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class ScrollGridView : View
{
	private iScroll _iScroll;
	
	protected List<GameObject> _items;
	protected int _itemsCount;
	
	
	protected int _availableRows;
	protected float _itemHeight;
	protected float _itemWidth;
	protected float _itemMargin;
	protected float _listHeight;
	
	
	public FingerDownButton draggableDetection_Btn;
	
	public GameObject scrollMenuContainer_GO;
	public GameObject scrollMenuCanvas_GO;
	private Transform _cachedScrollMenuContainer_T;
	private Transform _scrollMenuContainer_T
	{
		get
		{
			if(_cachedScrollMenuContainer_T == null)
			{
				_cachedScrollMenuContainer_T = scrollMenuContainer_GO.GetComponent<Transform> ();
			}
			
			return _cachedScrollMenuContainer_T;
		}
	}
	
	public int itemsPerRow;
	
#region ViewItegration
	
	/// <summary>
	/// Handlers are attached before base.Setup, which picks the shared chrome widgets. The scroller
	/// is cleared until buildView decides whether one is needed.
	/// </summary>
	public override void Setup()
	{
		_iScroll = null;
		draggableDetection_Btn.onFingerDown += _OnFingerDown;
		iTouch.onGlobalFingerUp += _OnFingerUp;
		
		base.Setup ();
	}
	
	void Update()
	{
		if(_iScroll != null) {
			_iScroll.OnUpdate();
		}
	}
	
	/// <summary>
	/// Existing children are destroyed and the container reset to the origin before the grid is
	/// rebuilt.
	/// </summary>
	public virtual void buildView(){
		
		foreach(Transform child in _scrollMenuContainer_T)
		{
			Destroy (child.gameObject);
		}
		
		_scrollMenuContainer_T.localPosition = new Vector3 (0.0f, 0.0f, 50);
		
		_itemsCount = _items.Count;
		
		if((_itemsCount > 0) && (itemsPerRow > 0)){
			
			
			// All items are sized from the first item's collider, so every item is assumed to
			// match it.
			_itemHeight = _items [0].collider.bounds.size.y;
			
			
			_itemWidth = _items [0].collider.bounds.size.x;
			
			// Example: a 600-wide canvas, 3 per row and 160-wide items give (200 - 160) * 0.5 =
			// 20, then 16 after the 0.8 factor.
			_itemMargin = ((scrollMenuCanvas_GO.collider.bounds.size.x / itemsPerRow) - _itemWidth) * 0.5f;
			
			_itemMargin *= 0.8f;
			
			// The division is between integers before Ceil, so 7 items at 3 per row give 2. The
			// height then counts that plus one row, each a row pitch of item height plus two
			// margins.
			_availableRows = (int)Mathf.Ceil((float)(_itemsCount/itemsPerRow));
			_listHeight = (_availableRows+1) * (_itemHeight + (_itemMargin * 2));
			
			
			_PositioningItems(_items);
			
		}
		
		// With no items or itemsPerRow of 0, _listHeight keeps its earlier value.
		if(_listHeight > scrollMenuCanvas_GO.collider.bounds.size.y)
		{
			_iScroll = new iScroll(scrollMenuContainer_GO, _listHeight, scrollMenuCanvas_GO.collider.bounds.size.y, delegate() {});
		}
		else
		{
			_iScroll = null;   
		}
		
		
	}
	
	private void _PositioningItems(List<GameObject> items, bool isAnimation = false)
	{
		Vector3 config = Vector3.zero;
		
		int count = 0;
		// This iterates _items rather than the items argument. After each placement, x advances
		// one cell, and the row wraps to x = 0 and one pitch down once another item would reach
		// the canvas width.
		foreach (GameObject item in _items)
		{
			count ++;
			item.transform.parent = _scrollMenuContainer_T;
			
			//unit position
			
			config.x += _itemMargin;
			
			item.transform.localPosition = config;
			
			config.x += _itemWidth + _itemMargin;
			if((config.x + _itemWidth) >= scrollMenuCanvas_GO.collider.bounds.size.x)
			{
				//barrier
				config.x = 0.0f;
				config.y -= (_itemHeight + (_itemMargin * 2));
			}       
		}
	}
	
	public void ReverseList()
	{
		_items.Reverse ();
		_PositioningItems (_items, true);
	}
	
	
	public override float WalkIn()
	{
		ScrollBar.Setup (scrollMenuCanvas_GO, _listHeight);
		ScrollBar.MoveY (_scrollMenuContainer_T.localPosition.y);
		
		iTween.Stop(scrollMenuContainer_GO);
		
		Vector3 temp = _scrollMenuContainer_T.localPosition;
		// The container starts off-screen at x = -640 and tweens to 0 over 0.3 seconds.
		temp.x = -640.0f;
		_scrollMenuContainer_T.localPosition = temp;
		
		iTween.MoveTo(scrollMenuContainer_GO, iTween.Hash("x", 0.0f, "islocal", true, "time", 0.3f));
		
		return base.WalkIn();
	}

	public override float WalkOut()
	{
		_items.Clear ();
		foreach(Transform child in _scrollMenuContainer_T)
		{
			Destroy (child.gameObject);
		}
		
		return base.WalkOut();
	}
	
#endregion
	
#region iScrollMechanism
	
	private void _OnFingerDown(Vector2 fingerPos)
	{
		if(_iScroll != null)
		{
			// Moves are only tracked while a scroller exists and a finger went down on the drag
			// area. _OnFingerUp removes the subscription.
			iTouch.onGlobalFingerMove += _OnFingerMove;
			_iScroll.OnFingerDown(SF.getRelativeVector(fingerPos));
		}
	}
	
	private void _OnFingerMove(Vector2 fingerPos)
	{
		if(_iScroll != null)
		{
			_iScroll.OnFingerMove(SF.getRelativeVector(fingerPos));
		}
	}
	
	private void _OnFingerUp()
	{
		if(_iScroll != null)
		{
			_iScroll.OnFingerUp();
		}
		
		iTouch.onGlobalFingerMove -= _OnFingerMove;
	}
	
#endregion
}
