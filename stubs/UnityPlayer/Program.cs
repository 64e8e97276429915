// Stand-in for the Unity player, the host's part and no more: starts the game server stand-in on 127.0.0.1 (or takes
// the address in GAME_SERVER_URL), points Core.Config.API_Config_Base_URL at it, registers the game's first scene
// "BootLoader", loads it and runs frames until the boot settles or --frames N have run. The game's own log (Watchdog,
// Debug) goes to stdout; PlayerPrefs are kept in the persistent data folder (UNITY_PERSISTENT_DATA_PATH).
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using UnityEngine;

static class Program {
	// The boot has settled when nothing was logged for 500 frames (10 s game time) and 2 s (a reply on its way).
	const int QuietFrames = 500, QuietMilliseconds = 2000;

	static int Main(string[] args) {
		int frames = 3000;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--frames" && i + 1 < args.Length && int.TryParse(args[i + 1], out frames) && frames > 0) i++;
			else { Console.Error.WriteLine("usage: UnityPlayer [--frames N]   (settings: GAME_SERVER_URL, UNITY_PERSISTENT_DATA_PATH)"); return 2; }
		}
		var log = new LogTap(Console.Out);
		Console.SetOut(log);

		string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		GameServer.StandInServer server = null;
		if (string.IsNullOrEmpty(url)) { server = GameServer.StandInServer.Start(); url = server.BaseUrl; }
		else { url = url.EndsWith("/") ? url : url + "/"; Console.WriteLine("[Player] game server: " + url); }
		Console.WriteLine("[Player] persistent data: " + Application.persistentDataPath);

		try {
			Core.Config.API_Config_Base_URL = url;
			Host.RegisterScene("BootLoader", BootLoaderScene);
			Application.LoadLevel("BootLoader");
			long lastWritten = -1;
			int quietSince = 0;
			var clock = Stopwatch.StartNew();
			Func<bool> quiet = () => Host.frameCount - quietSince >= QuietFrames && clock.ElapsedMilliseconds >= QuietMilliseconds;
			Host.StepUntil(() => {
				if (log.written != lastWritten) { lastWritten = log.written; quietSince = Host.frameCount; clock.Restart(); }
				return BootLoader.missionCompleted || Host.quitRequested || quiet();
			}, frames);
			Console.WriteLine("[Player] stopped after " + Host.frameCount + " frames: " + (BootLoader.missionCompleted ? "boot completed"
				: Host.quitRequested ? "Application.Quit" : quiet() ? "boot settled (log quiet)" : "frame limit")
				+ "; " + Host.errors.Count + " error(s) logged");
			User user = Game.runtimeData.user;
			Console.WriteLine("[Player] Core.Config.API_Base_URL: " + Core.Config.API_Base_URL + (user == null ? "; no user logged in"
				: "; user " + user.uid + " '" + user.name + "' level " + user.level + ", " + user.coin + " coins, " + user.diamond + " diamonds"));
		} finally {
			if (server != null) server.Stop();
		}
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

	// Passes the log through and counts what is written, to see when the boot has gone quiet.
	sealed class LogTap : TextWriter {
		readonly TextWriter _out;
		public long written;
		public LogTap(TextWriter output) { _out = output; }
		public override Encoding Encoding { get { return _out.Encoding; } }
		public override void Write(char value) { written++; _out.Write(value); }
		public override void Write(string value) { if (value != null) written += value.Length; _out.Write(value); }
		public override void WriteLine(string value) { written += (value ?? string.Empty).Length + 1; _out.WriteLine(value); }
		public override void Flush() { _out.Flush(); }
	}
}
