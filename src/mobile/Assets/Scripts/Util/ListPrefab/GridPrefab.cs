/*
 * Shows adapter data as a scrolling grid built from a fixed pool of item objects, _rowsShowCount
 * rows of _itemsPerRow each, which is recycled as the container scrolls. Setup sizes and places
 * the pool, fills it from data index 0 and hands off to _CheckScrolling, which builds the iScroll
 * whose callback is _PositionChange. _PositionChange moves whole rows from one end of the pool to
 * the other and keeps the ring slots _firstRowIndex and _lastRowIndex and the data cursor
 * _currentCursor in step. It also rebuilds the visible-item list and dictionary. Setup must run
 * before Refresh, goTop or ForceTop, which read the pool it creates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GridPrefab : ListPrefab  {

	/// <summary>
	/// Hides ListPrefab.onItemTapped, which takes a ScrollMenuOption, so only code holding a
	/// GridPrefab-typed reference subscribes to these grid taps.
	/// </summary>
	public System.Action<object, GridOption> onItemTapped;

	public float _itemWidth;
	public float _itemMargin;
	public float _canvasAreaWidth;

	public int _itemsPerRow;
	public int _rowsShowCount;
	/// <summary>
	/// _firstRowIndex and _lastRowIndex are row slots in the _itemList ring (0 to _rowsShowCount-1)
	/// for the top and bottom rows on screen; _itemRows is the total number of rows the adapter
	/// needs.
	/// </summary>
	public int _firstRowIndex;
	public int _lastRowIndex;
	public int _itemRows;

	/// <summary>
	/// Maps each shown data object to its GridOption; replaced on every _PositionChange and filled
	/// only by the final pass, the one that shifts no row.
	/// </summary>
	private Dictionary<object, GridOption> _seenItemDict;
	
	/// <summary>
	/// Rect y values count downward, since _SetObjectColliderPosition negates them; these rects
	/// replace the base class defaults.
	/// </summary>
	public static GridPrefab Create(Transform t, Action<float> OnPositionChange){
		var g = Instantiate(Core.globalPrefab.GridPrefab) as GameObject;
		var lp = g.GetComponent<GridPrefab>();
		lp.transform.parent = t;
		lp.transform.localPosition = new Vector3(0f, 0f, 0f);
		lp._OnPositionChange = OnPositionChange;
		
		lp._canvasAreaRect = new Rect(15f, 100f, 610f, 780f);
		lp._scrollAreaRect = new Rect(15f, 210f, 625f, 550f);
		
		return lp;
	}
	
	/// <summary>
	/// flushedTempletes is a pool returned by flushOut; it is reused only when its count exactly
	/// equals the pool size needed here, otherwise fresh copies of itemTemplate are made and the
	/// passed objects are left where they are.
	/// </summary>
	public void Setup(ListViewAdapter adapter, GameObject itemTemplate, int itemsPerRow, float restoredPosition, List<GameObject> flushedTempletes = null){
		if(flushedTempletes == null){
			flushedTempletes = new List<GameObject>();
		}
		
		_itemTemplatePrefab = itemTemplate;
		_adapter = adapter;
		_itemsPerRow = itemsPerRow;
		
		_SetObjectColliderPosition(dragDetectionLayer, _dragDetectionLayerRect, -50f);
		_SetObjectColliderPosition(scrollArea, _scrollAreaRect, 0f);
		_SetObjectColliderPosition(canvasArea, _canvasAreaRect, -10f);
		
		_canvasAreaHeight = canvasArea.collider.bounds.size.y;
		_canvasAreaWidth = canvasArea.collider.bounds.size.x;
		_itemHeight = itemTemplate.GetComponent<BoxCollider>().size.y;
		_itemWidth = itemTemplate.GetComponent<BoxCollider>().size.x;
		// Splits the canvas width evenly into column cells and uses what the item does not fill as
		// margin, both between columns and between rows, e.g. width 610, 3 per row, item width
		// 180: 203.33 - 180 = 23.33.
		_itemMargin = _canvasAreaWidth/_itemsPerRow - _itemWidth;
	
		// adapter.Count/_itemsPerRow is integer division, so CeilToInt changes nothing and the
		// remainder check adds the partial row: 10 items at 3 per row give 3, then 4 rows; 9 items
		// give exactly 3.
		_itemRows = Mathf.CeilToInt(adapter.Count/_itemsPerRow);
		if(adapter.Count%(_itemsPerRow) != 0){
			_itemRows++;
		}

		// Enough rows to cover the canvas plus one spare, e.g. height 780 over a 223.33 row step
		// is 3.49, rounded up to 4, plus 1 gives 5 rows, or 15 items at 3 per row.
		_rowsShowCount = Mathf.CeilToInt(_canvasAreaHeight/(_itemHeight+_itemMargin)) + 1;
		_itemShowCount = _rowsShowCount*_itemsPerRow;

		_itemList = new List<GameObject>();
		if(flushedTempletes.Count != _rowsShowCount*_itemsPerRow){
			//get new templetes
			for(int j=0; j<_rowsShowCount; j++){
				for(int i=0; i<_itemsPerRow; i++){
					GameObject itemGO1 = Instantiate(itemTemplate) as GameObject;
					itemGO1.transform.parent = itemsContainer.transform;
					// Columns step by item width plus margin with half a margin before the first;
					// rows step downward by item height plus margin, so slot (i, j) sits at
					// position j*_itemsPerRow+i in _itemList.
					itemGO1.transform.localPosition = new Vector3(i*(_itemWidth + _itemMargin) + _itemMargin/2f, -j*(_itemHeight + _itemMargin), 0f);
					_itemList.Add(itemGO1);
				}
			}
		}else{
			//utilize flushed templetes
			int r = 0;
			int c = 0;
			foreach(GameObject f in flushedTempletes){
				f.transform.parent = itemsContainer.transform;
				f.transform.localPosition = new Vector3(c*(_itemWidth + _itemMargin) + _itemMargin/2f, -r*(_itemHeight + _itemMargin), 0f);
				_itemList.Add(f);
						
				c++;
				if(c>= _itemsPerRow){
					r++;
					c = 0;
				}
			}
		}

		_SetupAllData(0);

		 _firstRowIndex = 0;
		_lastRowIndex = _rowsShowCount - 1;
		_currentCursor = 0;
		
		_CheckScrolling(restoredPosition);
	}
	
	/// <summary>
	/// Measurements are taken with the container at y 0, so the overflow test always starts from
	/// the top of the grid; restoredPosition is applied only afterwards. An empty adapter returns
	/// before any of this, leaving _iScroll as it was.
	/// </summary>
	private void _CheckScrolling(float restoredPosition){
		
		if(_adapter.Count <= 0){
			return;
		}
		
		// Recounted because Refresh can pass an adapter of a different size.
		_itemRows = Mathf.CeilToInt(_adapter.Count/_itemsPerRow);
		if(_adapter.Count%(_itemsPerRow) != 0){
			_itemRows++;
		}
		
		itemsContainer.transform.localPosition = new Vector3(itemsContainer.transform.localPosition.x,
																	0f,
																	itemsContainer.transform.localPosition.z);

		_PositionChange();
		// Content height is the row step times _itemRows, e.g. 4 rows of 223.33 give 893.33,
		// against the scroll rect's height.
		_iScroll = new iScroll(itemsContainer, (_itemHeight+_itemMargin)*_itemRows, _scrollAreaRect.height, ()=>{
			_PositionChange();
		});
		
		bool scrollable = false;
		// The grid counts as scrollable only if the bottom edge of the last visible item lies
		// below the bottom of the scroll area.
		if(_seenItemList[_seenItemList.Count-1].transform.position.y - _itemHeight < scrollArea.transform.position.y - _scrollAreaRect.height){
			scrollable = true;
		}
		
		itemsContainer.transform.localPosition = new Vector3(itemsContainer.transform.localPosition.x,
																	restoredPosition,
																	itemsContainer.transform.localPosition.z);
		_PositionChange();
		_iScroll.OnUpdate(true);
	
		// With _iScroll null, Update and the finger handlers drive nothing and every tap is
		// accepted.
		if(scrollable == false){
			_iScroll = null;
		}else{
			ScrollBar.Setup(scrollArea, (_itemHeight+_itemMargin)*_itemRows);
		}
	}

	/// <summary>
	/// Returns the whole pool in slot order, for a later Setup call; _itemList still refers to the
	/// same objects afterwards.
	/// </summary>
	public List<GameObject> flushOut(){
		List<GameObject> l = new List<GameObject>();
	
		foreach(GameObject _i in _itemList){
			l.Add(_i);
			ViewController.MoveViewToCacheObjectsArea(_i.GetComponent<GridViewDataCardIcon>());
		}
		
		return l;	
	}
	
	/// <summary>
	/// Refills from the data index of the top visible row and rebuilds scrolling at the current
	/// offset, so the view stays where it was.
	/// </summary>
	public override void Refresh(ListViewAdapter adapter){
		_adapter = adapter;
		_SetupAllData(_currentCursor*_itemsPerRow);

		_CheckScrolling(itemsContainer.transform.localPosition.y);
	}
	
	public override void Refresh(){
		_SetupAllData(_currentCursor*_itemsPerRow);

		_CheckScrolling(itemsContainer.transform.localPosition.y);
	}
	
	/// <summary>
	/// Fills rows in screen order starting from ring slot _firstRowIndex and wrapping by modulo
	/// _rowsShowCount, e.g. 5 rows with first slot 3 visit slots 3, 4, 0, 1, 2; each item takes the
	/// next data index, or -1 once past adapter.Count.
	/// </summary>
	private void _SetupAllData(int startIndex){
		for(int j=0; j<_rowsShowCount; j++){
			int currentJ = j+_firstRowIndex;
			if(currentJ*_itemsPerRow >= _itemList.Count){
				currentJ = 0 + currentJ % _rowsShowCount;
			}
			for(int i=0; i<_itemsPerRow; i++){
				if(startIndex < _adapter.Count){
					_SetupItem(_itemList[currentJ*_itemsPerRow + i], startIndex);
				}else{
					_SetupItem(_itemList[currentJ*_itemsPerRow + i], -1);
				}
					startIndex += 1;
			}
		}
	}
	
	/// <summary>
	/// Shifts at most one row per call, then calls itself again with the opposite direction
	/// disabled, so a fast jump recycles several rows without bouncing back.
	/// </summary>
	protected void _PositionChange(bool checkMoveDown = true, bool checkMoveUp = true){
		if(_OnPositionChange != null){
			_OnPositionChange(itemsContainer.transform.localPosition.y);
		}
		
		_isIndexChanged = false;
		float canvasAreaY = canvasArea.transform.position.y;
		
		//we need to move up
		if(_itemList[_firstRowIndex*_itemsPerRow].transform.position.y - canvasAreaY >= _itemHeight && 
			_currentCursor + _rowsShowCount < _itemRows && checkMoveDown == true){

			// The top row sits at least one item height above the canvas top and rows remain past
			// the window, so its items move one row step below the bottom row.
			_isIndexChanged = true;
			checkMoveUp = false;

			for(int i=0; i<_itemsPerRow; i++){
				Vector3 targetPos = _itemList[_lastRowIndex*_itemsPerRow + i].transform.localPosition;
				targetPos.y -= _itemHeight + _itemMargin;
				_itemList[_firstRowIndex*_itemsPerRow + i].transform.localPosition = targetPos;

				// Index of the row just past the window, e.g. cursor 0, 5 rows, 3 per row: 15, 16,
				// 17. _index and _go are per-iteration locals, so each closure passed to
				// SetupAction keeps its own values.
				int _index = (_currentCursor+_rowsShowCount)*_itemsPerRow + i;
				var _go = _itemList[_firstRowIndex*_itemsPerRow + i];
				
				if(_index < _adapter.Count){
					_go.GetComponent<GridOption>().SetupAction(()=>{
						_SetupItem(_go, _index);
					});
				}else{
					_go.GetComponent<GridOption>().SetupAction(()=>{
						_SetupItem(_go, -1);
					});
				}
			}
			
			// The old top slot is now the bottom; _AdjustIndex wraps both slots back into range.
			_firstRowIndex++;
			_lastRowIndex++;
			
			_AdjustIndex();
			
			_currentCursor ++;
		}

		if(_itemList[_firstRowIndex*_itemsPerRow].transform.position.y + _itemMargin - canvasAreaY < 0f
			 && _currentCursor > 0 && checkMoveUp == true){
			
			// The top row has dropped below the canvas top by more than a margin and the window is
			// not at row 0, so the bottom row moves one step above the top row.
			_isIndexChanged = true;
			checkMoveDown = false;

			// Decremented first so the new top row gets data index _currentCursor*_itemsPerRow +
			// i.
			_currentCursor --;
			for(int i=0; i<_itemsPerRow; i++){
				Vector3 targetPos = _itemList[_firstRowIndex*_itemsPerRow + i].transform.localPosition;
				targetPos.y += _itemHeight + _itemMargin;
				_itemList[_lastRowIndex*_itemsPerRow + i].transform.localPosition = targetPos;

				int _index = (_currentCursor)*_itemsPerRow + i;
				var _go = _itemList[_lastRowIndex*_itemsPerRow + i];
				
				if(_index < _adapter.Count){
					_go.GetComponent<GridOption>().SetupAction(()=>{
						_SetupItem(_go, _index);
					});
				}else{
					_go.GetComponent<GridOption>().SetupAction(()=>{
						_SetupItem(_go, -1);
					});
				}
			}
			_firstRowIndex--;
			_lastRowIndex--;
			
			_AdjustIndex();
		}
		
		// Visible items have y, relative to the canvas top, between -_canvasAreaHeight and
		// _itemHeight and hold data.
		_seenItemList = new List<GameObject>();
		_seenItemDict = new Dictionary<object, GridOption>();
		for(int j=_firstRowIndex; j<_firstRowIndex+_rowsShowCount; j++){
			int currentJ = j;
			if(currentJ*_itemsPerRow >= _itemList.Count){
				currentJ = 0 + currentJ % _rowsShowCount;
			}
		
			for(int i=0; i<_itemsPerRow; i++){
				GameObject go = _itemList[currentJ*_itemsPerRow + i];
	
				if(go.transform.position.y - canvasAreaY < _itemHeight){
					if(go.transform.position.y - canvasAreaY > -_canvasAreaHeight){
						var _option = go.GetComponent<GridOption>();
						if(_option.data != null){
							_seenItemList.Add(go);
						}
					}
				}
			}
		}
		
		firstItem = _itemList[_firstRowIndex*_itemsPerRow].gameObject;
		
		if(_isIndexChanged){
			_PositionChange(checkMoveDown, checkMoveUp);
		}else{
			// SendMessage calls RunSetup on any component that has it and skips items without one;
			// Dictionary.Add throws if two items hold equal data objects.
			foreach(GameObject go in _itemList){
				go.SendMessage("RunSetup", SendMessageOptions.DontRequireReceiver);
				GridOption option = go.GetComponent<GridOption>();
				if(option.data != null){
					_seenItemDict.Add(option.data, option);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the live dictionary, which the next _PositionChange replaces, or a new empty one
	/// before the first pass.
	/// </summary>
	public Dictionary<object, GridOption> GetAvailableItems(){
		if(_seenItemDict != null){
			return _seenItemDict;
		}else{
			return new Dictionary<object, GridOption>();
		}
	}
	
	/// <summary>
	/// Wraps by a single step only, which is all one row shift can produce.
	/// </summary>
	protected void _AdjustIndex(){
		if(_firstRowIndex < 0){
			_firstRowIndex = _rowsShowCount - 1;
		}
		if(_firstRowIndex >= _rowsShowCount){
			_firstRowIndex = 0;
		}
		if(_lastRowIndex < 0){
			_lastRowIndex = _rowsShowCount - 1;
		}
		if(_lastRowIndex >= _rowsShowCount){
			_lastRowIndex = 0;
		}
	}

	/// <summary>
	/// StorePosition runs before every bind or hide; Setup runs once per item, guarded by isSetup.
	/// An item without GridOption is left untouched.
	/// </summary>
	protected void _SetupItem(GameObject go, int index){
		
		GridOption gridOption = go.GetComponent<GridOption>();
		if(gridOption != null){
			gridOption.StorePosition();
			if(index >= 0){
				gridOption.Show();
				if(gridOption.isSetup == false){
					gridOption.Setup();
					gridOption.isSetup = true;
				}
				gridOption.data = _adapter.GetData(index);
				gridOption.Init(_adapter.GetData(index));
				gridOption.CleanTap();
				// Taps are ignored while the scroller moves, so a drag is not read as a tap.
				gridOption.onTap += delegate {
					if(_iScroll == null || _iScroll.moving == false){
						_adapter.GetAction(index)();
						if(onItemTapped != null){
							onItemTapped(_adapter.GetData(index), gridOption);
						}
					}
				};
			}else{
				gridOption.data = null;
				gridOption.Hide();
			}
		}
	}

	/// <summary>
	/// Returns the 0.3-second tween time so callers can wait for the slide.
	/// </summary>
	public float WalkIn(){
		itemsContainer.transform.localPosition = new Vector3(-660f,
															itemsContainer.transform.localPosition.y,
															itemsContainer.transform.localPosition.z);
		iTween.MoveTo(itemsContainer, iTween.Hash("x", 0f, "time", 0.3f, "islocal", true));
		return 0.3f;
	}
	
	public float WalkOut(){
		itemsContainer.transform.localPosition = new Vector3(0f,
															itemsContainer.transform.localPosition.y,
															itemsContainer.transform.localPosition.z);
		iTween.MoveTo(itemsContainer, iTween.Hash("x", -660f, "time", 0.3f, "islocal", true));
		return 0.3f;
	}
	
	/// <summary>
	/// Each tween update recycles rows and moves the scroll bar; when already at the top nothing
	/// happens and onComplete is not called.
	/// </summary>
	public override void goTop(Action onComplete = null){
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
	/// Instant version of goTop, with the same recycle and scroll bar update.
	/// </summary>
	public void ForceTop(){
		if(itemsContainer.transform.localPosition.y != 0f){
			itemsContainer.transform.localPosition = new Vector3(itemsContainer.transform.localPosition.x, 0f,
																itemsContainer.transform.localPosition.z);
			_PositionChange();
			ScrollBar.MoveY(itemsContainer.transform.localPosition.y);
		}
	}

	public GameObject firstItem = null;
}
