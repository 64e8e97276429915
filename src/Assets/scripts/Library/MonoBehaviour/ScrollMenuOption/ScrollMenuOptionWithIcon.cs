/*
 * Fills a menu row from a Content object with a title, a normal or special background panel, a
 * badge count and a menu icon. The badge and icon are created on the first Init and only updated
 * on later calls, so a row can be re-initialised without stacking objects.
 */
using UnityEngine;

public class ScrollMenuOptionWithIcon : ScrollMenuOption {
	public string title {
		set {
			title_TM.GetComponent<TextContent>().Text = value;
		}
	}

	public TextMesh title_TM;
	public Transform cardIconContainer_T;

	public GameObject badge_Prefab;
	private Badge badge;
	private MenuIcon menuIcon;

	public enum Type { ID, FRIENDLIST, FRIENDCONFIRM, REWARD }
	
	public class Content {
		public string title;
		public int iconIndex;
		public bool isSpecial;
		public int badgeCount;

		public Content(string title, int iconIndex, bool isSpecial = false, int badgeCount = 0) {
			this.title = title;
			this.iconIndex = iconIndex;
			this.isSpecial = isSpecial;
			this.badgeCount = badgeCount;
		}
	}

	public GameObject panelNormal_GO;
	public GameObject panelSpecial_GO;
	public bool isSpecial {
		set {
			foreach (Transform child in panelNormal_GO.transform) {
				child.renderer.enabled = !value;
			}
			
			foreach (Transform child in panelSpecial_GO.transform) {
				child.renderer.enabled = value;
			}
		}
	}

	public override void Init(object data) {
		title = (data as Content).title;
		isSpecial = (data as Content).isSpecial;
		if (badge == null) {
			badge = (Instantiate(badge_Prefab) as GameObject).GetComponent<Badge>();
			badge.transform.parent = transform;
			// The badge sits at a fixed local offset, scaled to 90% in x and y.
			badge.transform.localPosition = new Vector3(530, -60, -5);
			badge.transform.localScale = new Vector3(0.9f, 0.9f, 1);
		}
		badge.SetBadge((data as Content).badgeCount);
		if (menuIcon == null) {
			menuIcon = MenuIcon.Create((data as Content).iconIndex, cardIconContainer_T);
		} else {
			// Later calls just switch the existing icon's index.
			menuIcon.iconIndex = (data as Content).iconIndex;
		}
	}
}
