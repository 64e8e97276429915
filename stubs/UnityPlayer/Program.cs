// Stand-in for the Unity player, the host's part and no more: starts the game server stand-in on 127.0.0.1 (or takes
// the address in GAME_SERVER_URL), points Core.Config.API_Config_Base_URL at it, registers the game's first scene
// "BootLoader", loads it and runs frames until the boot completes or --frames N have run. The game's own log (Watchdog,
// Debug) goes to stdout; PlayerPrefs are kept in the persistent data folder (UNITY_PERSISTENT_DATA_PATH).
using System;
using UnityEngine;

static class Program {
	static int Main(string[] args) {
		int frames = 3000;
		if (args.Length > 0 && !(args.Length == 2 && args[0] == "--frames" && int.TryParse(args[1], out frames) && frames > 0)) {
			Console.Error.WriteLine("usage: UnityPlayer [--frames N]   (settings: GAME_SERVER_URL, UNITY_PERSISTENT_DATA_PATH)");
			return 2;
		}
		string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		if (string.IsNullOrEmpty(url)) url = GameServer.StandInServer.Start().BaseUrl;
		else { url = url.EndsWith("/") ? url : url + "/"; Console.WriteLine("[Player] game server: " + url); }
		Console.WriteLine("[Player] persistent data: " + Application.persistentDataPath);

		Core.Config.API_Config_Base_URL = url;
		Host.RegisterScene("BootLoader", BootLoaderScene);
		Application.LoadLevel("BootLoader");
		Host.StepUntil(() => BootLoader.missionCompleted || Host.quitRequested, frames);
		Console.WriteLine("[Player] stopped after " + Host.frameCount + " frames: " + (BootLoader.missionCompleted ? "boot completed"
			: Host.quitRequested ? "Application.Quit" : "frame limit") + "; " + Host.errors.Count + " error(s) logged");
		User user = Game.runtimeData.user;
		Console.WriteLine("[Player] Core.Config.API_Base_URL: " + Core.Config.API_Base_URL + (user == null ? "; no user logged in"
			: "; user " + user.uid + " '" + user.name + "' level " + user.level + ", " + user.coin + " coins, " + user.diamond + " diamonds"));
		return 0;
	}

	// The content of the scene "BootLoader" (the scene file is not part of the project): its objects and scripts,
	// with their inspector fields empty (art and prefabs are not part of the project).
	static void BootLoaderScene() {
		var boot = new GameObject("BootLoader");
		boot.AddComponent<Camera>();
		boot.AddComponent<BootLoader>();
		new GameObject("Boot_Prefab_Library").AddComponent<Boot_Prefab_Library>();
		new GameObject("Boot_Prefab_PrintTexture").AddComponent<Boot_Prefab_PrintTexture>();
	}
}
