/*
 * Shows adapter data as a vertical scrolling list backed by a fixed pool of item objects that is
 * recycled as the container scrolls; GridPrefab derives from it. Setup places the three collider
 * areas, sizes and fills the pool, and creates an iScroll that is kept only when the content
 * overflows. Finger events from the drag layer and global iTouch events feed that scroller, and
 * Update advances it. Its callback, _PositionChange, moves the top or bottom item to the other end
 * and gives it new data, so _firstItemIndex, _lastItemIndex and _currentCursor must always move
 * together.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ListPrefab : iMonoBehaviour {
	
	public GameObject dragDetectionLayer = null;
	public GameObject scrollArea = null;
	public GameObject canvasArea = null;
	public GameObject itemsContainer = null;
	
	public System.Action<object, ScrollMenuOption> onItemTapped;
	 protected System.Action<float> _OnPositionChange;
	
	protected ListViewAdapter _adapter = new ListViewAdapter();
	protected iScroll _iScroll = null;

	protected GameObject _itemTemplatePrefab = null;
	
	/// <summary>
	/// Rects are x, y, width, height in local units with y counting downward; Setup reads them, so
	/// the setters below only matter before Setup.
	/// </summary>
	protected Rect _dragDetectionLayerRect = new Rect(0f, 0f, 640f, 960f);
	protected Rect _scrollAreaRect = new Rect(0f, 220f, 640f, 540f);
	public Rect dragDetectionLayerRect{
		set{
			_dragDetectionLayerRect = value;
		}
	}
	public Rect scrollAreaRect{
		set{
			_scrollAreaRect = value;
		}
	}
	protected Rect _canvasAreaRect = new Rect(0f, 100f, 640f, 780f);
	public Rect canvasAreaRect{
		set{
			_canvasAreaRect = value;
		}
	}
	
	protected float _canvasAreaHeight;
	protected float _itemsContainerHeight;
	protected float _itemHeight;
	protected int _itemShowCount;
	/// <summary>
	/// _firstItemIndex and _lastItemIndex are _itemList ring positions of the top and bottom items;
	/// _currentCursor is the data index shown in the top one.
	/// </summary>
	protected int _firstItemIndex;
	protected int _lastItemIndex;
	
	protected int _currentCursor;
	
	protected bool _isIndexChanged = false;
	
	protected List<GameObject> _itemList = new List<GameObject>();
	protected List<GameObject> _seenItemList = new List<GameObject>();
	
	/// <summary>
	/// Stores the callback that _PositionChange passes the container's y to on every pass.
	/// </summary>
	public static ListPrefab Create(Transform t, Action<float> OnPositionChange){
		var g = Instantiate(Core.globalPrefab.ListPrefab) as GameObject;
		var lp = g.GetComponent<ListPrefab>();
		lp.transform.parent = t;
		lp.transform.localPosition = new Vector3(0f, 0f, 0f);
		lp._OnPositionChange = OnPositionChange;
		return lp;
	}
	
	public void Setup(ListViewAdapter adapter, GameObject itemTemplate, float restoredPosition){
		_itemTemplatePrefab = itemTemplate;
		_adapter = adapter;

		_SetObjectColliderPosition(dragDetectionLayer, _dragDetectionLayerRect, -50f);
		_SetObjectColliderPosition(scrollArea, _scrollAreaRect, 0f);
		_SetObjectColliderPosition(canvasArea, _canvasAreaRect, -10f);
		
		_itemHeight = itemTemplate.GetComponent<BoxCollider>().size.y;
		_canvasAreaHeight = canvasArea.collider.bounds.size.y;
		// Enough items to cover the canvas plus one spare, capped at the item count, e.g. 780 over
		// 100 gives 8 + 1 = 9, but 5 items give 5; zero items give an empty pool.
		_itemShowCount = Mathf.CeilToInt(_canvasAreaHeight/_itemHeight) + 1;
		if(_itemShowCount > adapter.Count){
			_itemShowCount = adapter.Count;
		}
		
		_itemList = new List<GameObject>();
		for(int i=0; i<_itemShowCount; i++){
			GameObject itemGO1 = Instantiate(itemTemplate) as GameObject;
			itemGO1.transform.parent = itemsContainer.transform;
			// Stacked downward with no gap between items.
			itemGO1.transform.localPosition = new Vector3(0, i*-_itemHeight, 0);
			_itemList.Add(itemGO1);
		}

		_SetupAllData(0);

		_firstItemIndex = 0;
		_lastItemIndex = _itemShowCount - 1;
		_currentCursor = 0;
		
		_PositionChange();
		
		// Content height is item height times the full item count.
		_iScroll = new iScroll(itemsContainer, (_itemHeight)*adapter.Count, _scrollAreaRect.height, ()=>{
			_PositionChange();
		});
		
		bool scrollable = false;
		// Overflow is measured at the container's current y, before restoredPosition is applied;
		// with nothing visible the list never scrolls.
		if(_seenItemList.Count > 0){
		
			if(_seenItemList[_seenItemList.Count-1].transform.position.y - _itemHeight < scrollArea.transform.position.y - _scrollAreaRect.height){
				scrollable = true;
			}
			
			itemsContainer.transform.localPosition = new Vector3(itemsContainer.transform.localPosition.x,
																	restoredPosition,
																	itemsContainer.transform.localPosition.z);
			_PositionChange();
			_iScroll.OnUpdate(true);
		
			if(scrollable == false){
				_iScroll = null;
			}else{
				ScrollBar.Setup(scrollArea, (_itemHeight)*adapter.Count);
			}
		}else{
			_iScroll = null;
		}
	}
	
	/// <summary>
	/// Refills the pool from _currentCursor without moving the container or rebuilding the
	/// scroller, so the scroll range keeps its old size.
	/// </summary>
	public virtual void Refresh(ListViewAdapter adapter){
		_adapter = adapter;
		_SetupAllData(_currentCursor);
		_PositionChange();
	}
	
	public virtual void Refresh(){
		_SetupAllData(_currentCursor);
		_PositionChange();
	}
	
	/// <summary>
	/// Starts at ring slot _firstItemIndex and wraps, giving consecutive data indices; slots past
	/// adapter.Count get -1.
	/// </summary>
	private void _SetupAllData(int startIndex){
		for(int i=0; i<_itemShowCount; i++){
			int currentI = i+_firstItemIndex;
			if(currentI >= _itemList.Count){
				currentI = 0 + currentI % _itemShowCount;
			}
			if(startIndex < _adapter.Count){
				_SetupItem(_itemList[currentI], startIndex);
			}else{
				_SetupItem(_itemList[currentI], -1);
			}
			startIndex += 1;
		}
	}
	
	/// <summary>
	/// Puts the collider's top-left corner at the object's origin, e.g. rect (0, 220, 640, 540)
	/// gives position (0, -220) and center (320, -270).
	/// </summary>
	protected void _SetObjectColliderPosition(GameObject go, Rect rect, float z){
		go.transform.localPosition = new Vector3(rect.x, -rect.y, z);
		BoxCollider bc = go.GetComponent<BoxCollider>();
		bc.size = new Vector3(rect.width, rect.height, 0f);
		bc.center = new Vector3(rect.width/2f, rect.height/-2f, 0f);
	}
	
	/// <summary>
	/// Like GridPrefab but one item at a time: each call shifts at most one item, then recurses
	/// with the opposite direction disabled until nothing shifts, and then broadcasts RunSetup.
	/// </summary>
	protected void _PositionChange(bool checkMoveDown = true, bool checkMoveUp = true){
		if(_itemList.Count <= 0){
			return;
		}
		if(_OnPositionChange != null){
			_OnPositionChange(itemsContainer.transform.localPosition.y);
		}
		_isIndexChanged = false;
		
		float canvasAreaY = canvasArea.transform.position.y;
		
		//we need to move up
		if(_itemList[_firstItemIndex].transform.position.y - canvasAreaY > _itemHeight && 
			_currentCursor + _itemShowCount < _adapter.Count && checkMoveDown == true){
			
			// The top item is more than one item height above the canvas top and data remains;
			// after the wrap it is the new _lastItemIndex, taking data index _currentCursor +
			// _itemShowCount, e.g. 0 + 9 = 9.
			_isIndexChanged = true;
			
			checkMoveUp = false;
			
			Vector3 targetPos = _itemList[_lastItemIndex].transform.localPosition;
			targetPos.y -= _itemHeight;
			_itemList[_firstItemIndex].transform.localPosition = targetPos;
			_firstItemIndex ++;
			_lastItemIndex ++;
			_AdjustIndex();
		
			GameObject go = _itemList[_lastItemIndex];
			int _index = _currentCursor+_itemShowCount;
			go.GetComponent<ScrollMenuOption>().SetupAction(()=>{
				_SetupItem(go, _index);
			});
			_currentCursor ++;
		}
		
		if(_itemList[_firstItemIndex].transform.position.y - canvasAreaY < 0f && _currentCursor > 0 && checkMoveUp == true){
			// The top item has moved below the canvas top and the list is not at index 0; the
			// bottom item becomes the new top and takes the decremented cursor.
			_isIndexChanged = true;
		
			checkMoveDown = false;
			
			Vector3 targetPos = _itemList[_firstItemIndex].transform.localPosition;
			targetPos.y += _itemHeight;
			_itemList[_lastItemIndex].transform.localPosition = targetPos;
			_firstItemIndex --;
			_lastItemIndex --;
			_AdjustIndex();
			_currentCursor --;
			
			GameObject go = _itemList[_firstItemIndex];
			int _index = _currentCursor;
			go.GetComponent<ScrollMenuOption>().SetupAction(()=>{
				_SetupItem(go, _index);
			});
		}
		
		// Unlike the grid, items count as visible whether or not they hold data.
		_seenItemList = new List<GameObject>();
		for(int i=_firstItemIndex; i<_firstItemIndex+_itemShowCount; i++){
			int currentI = i;
			if(currentI >= _itemList.Count){
				currentI = 0 + currentI % _itemShowCount;
			}
			if(_itemList[currentI].transform.position.y - canvasAreaY < _itemHeight){
				if(_itemList[currentI].transform.position.y - canvasAreaY > -_canvasAreaHeight){
					_seenItemList.Add(_itemList[currentI]);
				}
			}
		}
		
		if(_isIndexChanged){
			_PositionChange(checkMoveDown, checkMoveUp);
		}else{
			foreach(GameObject go in _itemList){
				go.SendMessage("RunSetup", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// A negative index clears tap and data without hiding. A null GetData result returns, leaving
	/// the previous data and handler in place.
	/// </summary>
	protected void _SetupItem(GameObject go, int index){
		ScrollMenuOption smo = go.GetComponent<ScrollMenuOption>();
		if(index < 0){
			smo.CleanTap();
			smo.data = null;
		}else if(smo != null){
			object data = _adapter.GetData(index);
			if(data == null){
				return;
			}
			smo.data = data;
			smo.Init(data);
			smo.CleanTap();
			smo.onTap += delegate {
				if(_iScroll == null || _iScroll.moving == false){
					_adapter.GetAction(index)();
					smo.Clicked();
					if(onItemTapped != null){
						onItemTapped(_adapter.GetData(index), smo);
					}
				}
			};
		}else{
			smo.data = null;
		}
	}

	/// <summary>
	/// Wraps into 0 to _itemList.Count-1, one step at a time.
	/// </summary>
	protected void _AdjustIndex(){
		if(_firstItemIndex < 0){
			_firstItemIndex = _itemList.Count - 1;
		}
		if(_firstItemIndex >= _itemList.Count){
			_firstItemIndex = 0;
		}
		if(_lastItemIndex < 0){
			_lastItemIndex = _itemList.Count - 1;
		}
		if(_lastItemIndex >= _itemList.Count){
			_lastItemIndex = 0;
		}
	}

	/// <summary>
	/// Each seen item's second argument is 0.05 larger than the previous one; the returned time is
	/// 0.025 per item plus 0.25, e.g. 6 items give 0.4, and none give 0.
	/// </summary>
	public float WalkIn(){
		float returnTime = 0f;
		if(_seenItemList.Count > 0){
			int index = 0;
			foreach(GameObject go in _seenItemList){
				ScrollMenuOption lo = go.GetComponent<ScrollMenuOption>();
				if(lo != null){
					returnTime += 0.025f;
					lo.WalkIn(0f, 0.25f+0.05f*index);
					index ++;
				}
			}
			returnTime += 0.25f;
		}
		return returnTime;
	}
	
	/// <summary>
	/// Stops the scroller first, then staggers the items as WalkIn does.
	/// </summary>
	public float WalkOut(){
		if(_iScroll != null){
			_iScroll.Stop();
		}
			
		float returnTime = 0f;
		if(_seenItemList.Count > 0){
			int index = 0;
			foreach(GameObject go in _seenItemList){
				ScrollMenuOption lo = go.GetComponent<ScrollMenuOption>();
				if(lo != null){
					returnTime += 0.025f;
					lo.WalkOut(0f, 0.25f+0.05f*index);
					index ++;
				}
			}
			returnTime += 0.25f;
		}
		return returnTime;;
	}
	
	void OnEnable() {
		dragDetectionLayer.GetComponent<Button>().onFingerDown += _OnFingerDown;
		iTouch.onGlobalFingerUp += _OnFingerUp;
	}

	void OnDisable() {
		if(dragDetectionLayer != null){
			dragDetectionLayer.GetComponent<Button>().onFingerDown -= _OnFingerDown;
		}
		iTouch.onGlobalFingerUp -= _OnFingerUp;
	}

	void Update(){
		if(_iScroll != null){
			_iScroll.OnUpdate();
		}
	}
	
	/// <summary>
	/// Global moves are heard only during a press and only when the list scrolls; positions pass
	/// through SF.getRelativeVector first.
	/// </summary>
	protected void _OnFingerDown(Vector2 fingerPos){
		if(_iScroll != null){
			iTouch.onGlobalFingerMove += _OnFingerMove;
			_iScroll.OnFingerDown( SF.getRelativeVector(fingerPos) );
		}
	}
	
	protected void _OnFingerMove(Vector2 fingerPos){
		if(_iScroll != null){
			_iScroll.OnFingerMove( SF.getRelativeVector(fingerPos) );
		}
	}
	
	protected void _OnFingerUp(){
		if(_iScroll != null){
			_iScroll.OnFingerUp();
		}
		// Removed even when no press added it, which leaves the delegate unchanged.
		iTouch.onGlobalFingerMove -= _OnFingerMove;
	}
	
	/// <summary>
	/// Each tween update recycles items and moves the scroll bar; when already at the top nothing
	/// happens and onComplete is not called.
	/// </summary>
	public virtual void goTop(Action onComplete = null){
		if(itemsContainer.transform.localPosition.y != 0f){
			if(_iScroll != null){
				_iScroll.Stop();
			}
			iTween.Stop(itemsContainer);
			iTween.MoveTo(itemsContainer, iTween.Hash(new object[]{"y", 0f, "time", 0.6f, "islocal", true, "onupdate", new System.Action<object>(delegate(object newVal){
				_PositionChange();
				ScrollBar.MoveY(itemsContainer.transform.localPosition.y);	
			}),"oncomplete", new System.Action<object>(delegate(object newVal){
				if(onComplete != null){
					onComplete();
				}
			})}));
		}
	}
	
	/// <summary>
	/// Instant version of goTop.
	/// </summary>
	public void ForceTop(){
		if(itemsContainer.transform.localPosition.y != 0f){
			itemsContainer.transform.localPosition = new Vector3(itemsContainer.transform.localPosition.x, 0f,
																itemsContainer.transform.localPosition.z);
			_PositionChange();
			ScrollBar.MoveY(itemsContainer.transform.localPosition.y);
		}
	}
}
