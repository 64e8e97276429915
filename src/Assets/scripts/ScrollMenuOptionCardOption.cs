/*
 * Builds a card-info option row from the CardInfoOption prefab, placed far from view, with a plain
 * text title; a non-null action runs on every tap through onTap.
 */
using UnityEngine;

public class ScrollMenuOptionCardOption : ScrollMenuOptionBasic
{
	public ScrollMenuOptionCardOption(){}

	public static ScrollMenuOptionCardOption Create(string text, System.Action action)
	{
		ScrollMenuOptionCardOption scrollMenuOption = ((GameObject)GameObject.Instantiate(Core.globalPrefab.CardInfoOption,new Vector3(9999,9999,9999),Quaternion.identity)).GetComponent<ScrollMenuOptionCardOption>();	
		scrollMenuOption.Init(new ScrollMenuOptionBasic.Content(text));

		// A null action leaves onTap as it is, so a tap runs only handlers already attached.
		if (action != null) {
			scrollMenuOption.onTap += delegate {
				action();
			};
		}
		return scrollMenuOption;
	}

}
