using UnityEngine;

// General/DownloadContent_VP: the landing switches here after the tap; the patcher runs, then the landing's
// continuation (Game.runtimeData.afterDownloadContent).
public class DownloadContent_View : View
{
	public ProgressBar progressBar;
	public TextContent progress_TC;
	
	public override void WalkedIn()
	{
		base.WalkedIn();
		Download();
	}
	
	void Download()
	{
		Patcher.Start(
			() => progressBar.Setup(),
			(downloaded, total, progress, next) => {
				progress_TC.Text = downloaded + " / " + total + " " + next;
				progressBar.ChangeTo(progress * 100f);
			},
			() => Game.RunAction(Game.runtimeData.afterDownloadContent),
			(error, request) => {
				if(error == Patcher.Error.DISK_FULL)
					PresetDialog.Create.DriveSpaceWarning().Show(false);
				else
					PresetDialog.Create.Network_Failed(Download).Show(false);
			});
	}
}
