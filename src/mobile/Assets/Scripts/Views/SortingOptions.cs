using System;
using System.Collections.Generic;
using UnityEngine;

// The sorting menu of list and grid views: the title bar's list button prompts it, a row a choice, over the view.
public static class SortingOptions
{
	public class Option
	{
		public string title;
		public Action action;
		public float spacing;	// extra gap below this row, setting groups of choices apart

		public Option(string title, Action action, float spacing = 0f)
		{
			this.title = title;
			this.action = action;
			this.spacing = spacing;
		}
	}

	static List<Option> _options = new List<Option>();
	static List<ScrollMenuOptionCardOption> _rows = new List<ScrollMenuOptionCardOption>();
	static bool _isShown;

	public static bool isShown { get { return _isShown; } }

	// The choices of the view walking in; the rows are made when first prompted.
	public static void Setup(List<Option> options)
	{
		DestoryList();
		_options = options;
	}

	public static void Prompt()
	{
		if (_isShown) {
			Dismiss();
			return;
		}
		if (_rows.Count == 0) {
			float y = -180f;
			foreach (Option option in _options) {
				Option o = option;
				ScrollMenuOptionCardOption row = ScrollMenuOptionCardOption.Create(o.title, () => Dismiss(o.action));
				row.transform.parent = MenuLayer.dialogLayer_T;
				row.transform.localPosition = new Vector3(320f, y, 150f);
				y -= row.collider.bounds.size.y + o.spacing;
				_rows.Add(row);
			}
		}
		foreach (ScrollMenuOptionCardOption row in _rows) row.gameObject.SetActive(true);
		_isShown = true;
	}

	public static void Dismiss()
	{
		Dismiss(null);
	}

	// Hides the rows, then runs onDismissed (also when they were not shown).
	public static void Dismiss(Action onDismissed)
	{
		foreach (ScrollMenuOptionCardOption row in _rows) row.gameObject.SetActive(false);
		_isShown = false;
		if (onDismissed != null) onDismissed();
	}

	public static void DestoryList()
	{
		foreach (ScrollMenuOptionCardOption row in _rows) UnityEngine.Object.Destroy(row.gameObject);
		_rows.Clear();
		_isShown = false;
	}
}
