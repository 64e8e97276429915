/*
 * Fills a PopUpDialog with a title, a message and a min/max count and moves its progress bar;
 * Setup must run before Set.
 */
using UnityEngine;

public class ProgressDialog : PopUpDialog
{	
	public TextContent packageName_TC;
	public TextContent packageProgress_TC;
	public ProgressBar progressBar;

	public void Setup ()
	{
		progressBar.Setup ();
	}
	
	public void Set (string progressTitle, string progressMessage, string progressDescription, int progressMax, int progressMin)
	{
		title_TM.text = progressTitle;
		message_TM.text = progressMessage;
		// The count is blank when progressMax is 0 or less; for example, 3 and 12 show "3 / 12"
		// and move the bar to 25.
		packageProgress_TC.Text = progressMax <= 0 ? string.Empty : progressMin + " / " + progressMax;
		packageName_TC.Text = Locale.t("MENU_90") + "...";
		progressBar.ChangeTo ((float)progressMin / (float)progressMax * 100f, false, 0.4f);
	}
}
