// Stand-in for the Unity player, the host's part and no more: starts the game server stand-in on 127.0.0.1 (or takes
// the address in GAME_SERVER_URL), registers the game's first scene "BootLoader" (BootLoaderScene.cs), loads it and
// runs frames until the boot settles or --frames N have run. The game's own log (Watchdog, Debug) goes to stdout.
using System;
using System.IO;
using System.Text;
using UnityEngine;

static partial class Program {
	const int QuietFrames = 500; // the boot has settled when nothing was logged for this many frames (10 s game time)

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
			Host.RegisterScene("BootLoader", BootLoaderScene);
			PointAt(url);
			Application.LoadLevel("BootLoader");
			long lastWritten = -1;
			int quietSince = 0;
			bool completed = false;
			Host.StepUntil(() => {
				BootCompleted(ref completed);
				if (log.written != lastWritten) { lastWritten = log.written; quietSince = Host.frameCount; }
				return completed || Host.quitRequested || Host.frameCount - quietSince >= QuietFrames;
			}, frames);
			Console.WriteLine("[Player] stopped after " + Host.frameCount + " frames: " + (completed ? "boot completed"
				: Host.quitRequested ? "Application.Quit" : Host.frameCount - quietSince >= QuietFrames ? "boot settled (log quiet)" : "frame limit")
				+ "; " + Host.errors.Count + " error(s) logged");
			Report();
		} finally {
			if (server != null) server.Stop();
		}
		return 0;
	}

	static void BootLoaderScene() { BootLoaderSceneContent(); }

	/// <summary>The BootLoader scene's objects and scripts (BootLoaderScene.cs).</summary>
	static partial void BootLoaderSceneContent();
	/// <summary>Points the game's Core.Config.API_Config_Base_URL at the server.</summary>
	static partial void PointAt(string serverUrl);
	static partial void BootCompleted(ref bool completed);
	/// <summary>Prints where the boot got: the API address taken from the config, the user logged in.</summary>
	static partial void Report();

	/// <summary>Passes the log through and counts what is written, to see when the boot has gone quiet.</summary>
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
