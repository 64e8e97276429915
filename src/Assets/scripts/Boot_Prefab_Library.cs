/*
 * Holds prefab and font references assigned in the inspector and exposes them through a static
 * instance set in Awake. loadingImage instantiates a new copy on every read, so callers own each
 * copy. While running, releasing the O key shows a scroll-text dialog with a fixed announcement
 * and an OK button.
 */
using UnityEngine;

public class Boot_Prefab_Library : MonoBehaviour {
	
	public static Boot_Prefab_Library instance;
	
	public GameObject Dialog;
	public GameObject Dialog_Owl;
	public GameObject DialogTextMesh;	
	public GameObject ScrollMessage;
	public GameObject SingleButton;
	/// <summary>
	/// Needs Awake to have run first, since it reads instance.p_LoadingImage.
	/// </summary>
	public static GameObject loadingImage{
		get {return Instantiate(instance.p_LoadingImage) as GameObject;}
	}
	public GameObject p_LoadingImage;
	
	public Font font_Arial;
	public Font font_Special;
	
	public static string str = string.Empty;
	
	void Awake() {
		instance = this;
	}

	/// <summary>
	/// Stacks rectangles vertically 70 apart; index 2 gives Rect(10, 150, 100, 50).
	/// </summary>
	public Rect CreateRect(int index) {
		return new Rect(10, 10 + 70 * index, 100, 50);
	}

	void Update() {
		if(Input.GetKeyUp(KeyCode.O)) {
			DialogBuilder builder = new DialogBuilder();
			builder.SetScrollText("Tower of Saviors' downloads exceeded 1 million! \n"
								+ "To celebrate this remarkable moment, a list of events "
								+ "will be held from 1 Mar 2013 onward:\n"
								+ "1. Diamonds Reward\n"
								+ "2. Level Up & Seal Card Event\n"
								+ "- Higher chance for greater Level Up effect "
								+ "[Higher chance for \"Brilliant\" and \"Perfect\"]\n"
								+ "Date & Time : 1 Mar 2013 (Fri) 13:00 - 23:59\n"
								+ "- Friend Point Seal Event - Chance to get Evolve Elements +200%\n"
								+ "Date & Time : 1 Mar 2013 (Fri) 13:00 - 23:59\n"
								+ "- Diamond Seal Event - Chance to get Greek God Seal Card +200%\n"
								+ "Date & Time : 2 Mar 2013 (Sat) 13:00 - 23:59"
								);
			builder.AddButton(Locale.t("LABEL_OK"), null, false, true);
			builder.Show();
		}
	}

}
