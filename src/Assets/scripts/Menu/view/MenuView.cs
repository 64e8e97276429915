/*
 * Holds a grid's selection state: the multi-select flag, max slot count, shift flag and a
 * fixed-length array of selected card ids. Assigning selectedIds counts positive ids and sets
 * isSelectedAll when the count reaches max, so callers reassign the array after editing it in
 * place.
 */
using UnityEngine;

public class SelectionGridView {
	private int _max;
	private bool _isMultiSelect;
	private bool _isShiftItems;
	
	private int[] _selectedIds = new int[0];
	
	public bool isSelectedAll; 
	
	public SelectionGridView(
						bool isMultiSelect,
						int max = 0,
						bool isShiftItems = false,
						int[] selectedIds = null
	) {
		this.isMultiSelect = isMultiSelect;
		
		// In multi mode max slots are allocated and at most max supplied ids are copied in. An
		// array of exactly max length is used as is, so the caller shares it.
		if(isMultiSelect) {
			this.max = max;
			this.isShiftItems = isShiftItems;
			
			// create empty ids
			this.selectedIds = new int[max];
			
			// set up initial selection set
			if(selectedIds != null) {
				// the selectedIds length is same as max
				if(selectedIds.Length == max) {
					this.selectedIds = selectedIds;
				} else if(selectedIds.Length > max) { // if more, base on max
					for(int i = 0; i < max; i++) {
						this.selectedIds[i] = selectedIds[i];
					}
				} else if(selectedIds.Length < max) { // if less, base on selecteIds length
					for(int i = 0; i < selectedIds.Length; i++) {
						this.selectedIds[i] = selectedIds[i];
					}
				}
			}
		} else {
			this.max = 0;
			this.selectedIds = new int[0];
			this.isShiftItems = false;
		}		
	}
	
	public int[] selectedIds {
		get { return _selectedIds; }
		
		set {
			_selectedIds = value;
			int minus = 0;
			
			foreach(int id in value) {
				if(id > 0) minus ++;
			}
			
			// In single mode max is 0, so 0 >= 0 and isSelectedAll is always true.
			if (minus >= _max) {
   				isSelectedAll = true;
			} else {
				isSelectedAll = false;
			}
		}
	}
	   
	public int max {
		get { return _max; }
		set { _max = value; }
	}

	public bool isMultiSelect {
		get { return _isMultiSelect; }
		set { _isMultiSelect = value; }
	}

	public bool isShiftItems {
		get { return _isShiftItems; }
		set { _isShiftItems = value; }
	}
}
