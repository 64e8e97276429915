/*
 * Static helper that shows status info for a transform. DisplayInfo does something only after
 * StartDisplayInfo has set the started flag, and _DisplayInfo has an empty body.
 * _UnDisplayDescription removes itself from the global mouse-up event, destroys the dialog box and
 * clears the reference.
 */
using UnityEngine;

public class StatusControl {
	
	private static DialogBoxItem dialogBoxItem;
	private static bool displayInfoStarted = false;
	
	public static void DisplayInfo (Transform t) {
		if (displayInfoStarted) {
			_DisplayInfo(t);
		}
	}

	public static void StartDisplayInfo (Transform t) {
		displayInfoStarted = true;
		_DisplayInfo(t);
	}
	
	private static void _DisplayInfo (Transform t) {
	}
	
	private static void _UnDisplayDescription () {
		// The handler unsubscribes first, so it runs once per subscription.
		DetectGUIButton.globalMouseUpEvent -= _UnDisplayDescription;
		dialogBoxItem.Destroy_Alpha();
		dialogBoxItem = null;
	}
}
