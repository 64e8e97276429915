using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using JsonFx.Json;
using UnityEngine;
using Xunit;

// The patcher (Patcher.cs) against a patch server the test runs on 127.0.0.1: patchInfo.json names each bundle with
// its SHA1, /{version}/{name}.zip holds it. Core.Config.enablePatch is false in the game, so Patcher.Start completes at
// once; the test runs what Start runs past that switch, in its order: GetPatchInfo, FullIntegrityValidation, Proceed
// (the private ones by reflection).
public class PatcherTests : GameTest
{
	/// <summary>
	/// Response bodies keyed by URL path, locked because the server thread reads them.
	/// </summary>
	static readonly Dictionary<string, byte[]> served = new Dictionary<string, byte[]>();
	/// <summary>
	/// Every path asked for, 404s included.
	/// </summary>
	static readonly List<string> asked = new List<string>();
	/// <summary>
	/// Declared after served and asked so those exist before the server thread uses them.
	/// </summary>
	static readonly string serverUrl = StartServer();

	static string StartServer()
	{
		// HttpListener needs a concrete port in its prefix, so a free one is found first and
		// released.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		// Serves one request at a time, for the rest of the process.
		Task.Run(() => {
			while (true) {
				HttpListenerContext context = listener.GetContext();
				string path = context.Request.Url.AbsolutePath;
				byte[] body;
				lock (served) { asked.Add(path); served.TryGetValue(path, out body); }
				context.Response.StatusCode = body == null ? 404 : 200;
				if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		});
		return "http://127.0.0.1:" + port;
	}

	/// <summary>
	/// Uppercase hex.
	/// </summary>
	static string Sha1(byte[] data) { return Convert.ToHexString(SHA1.HashData(data)); }

	// Publishes a version: each bundle zipped as {name}.unity3d, listed with the hash given (its own SHA1 by default).
	static Patcher.PatchJSON Publish(int version, params (string name, byte[] bundle, string hash)[] bundles)
	{
		lock (served) {
			// Each version replaces the last entirely, and the request count starts again from
			// zero.
			served.Clear(); asked.Clear();
			foreach (var b in bundles) {
				MemoryStream zip = new MemoryStream();
				// leaveOpen keeps zip usable after the archive is disposed; disposing it first
				// writes the zip's central directory, without which ToArray gives an unreadable
				// zip.
				using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
				using (Stream entry = archive.CreateEntry(b.name + ".unity3d").Open()) entry.Write(b.bundle, 0, b.bundle.Length);
				served["/" + version + "/" + b.name + ".zip"] = zip.ToArray();
			}
			var info = new Patcher.PatchJSON { currentVersion = version,
				items = bundles.Select(b => new Patcher.PatchJSON.PatchItem { name = b.name, hash = b.hash ?? Sha1(b.bundle) }).ToArray() };
			served["/patchInfo.json"] = Encoding.UTF8.GetBytes(JsonWriter.Serialize(info));
			return info;
		}
	}

	static object Call(string method, params object[] args)
	{
		// Private static members only; FullIntegrityValidation is public and called directly.
		return typeof(Patcher).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
	}

	// Start's steps past enablePatch; returns what was pending, the progress reports, and the failure if any.
	static (string[] pending, List<string> updates, Patcher.Error? failure) RunPatch()
	{
		Patcher.PatchJSON info = null;
		Call("GetPatchInfo", new Action<Patcher.PatchJSON>(json => info = json));
		Assert.True(Host.StepUntil(() => info != null, 3000));
		Dictionary<string, string> pending = null;
		// Items keep their published order, which the pending order asserted below depends on.
		Patcher.FullIntegrityValidation(info.items.ToDictionary(i => i.name, i => i.hash), info.currentVersion, p => pending = p);
		string[] names = pending.Keys.ToArray();
		// Start sets startTime before Proceed, and timeUsed is measured from it.
		typeof(Patcher).GetField("startTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Common.getTimeStamp());
		var updates = new List<string>();
		bool complete = false;
		Patcher.Error? failure = null;
		Call("Proceed", pending, info.currentVersion, new Action<int, int, float, string>((done, total, progress, next) => updates.Add(done + "/" + total + " " + progress + " " + next)),
			new Action(() => complete = true), new Action<Patcher.Error, URLRequest>((error, request) => failure = error));
		Assert.True(Host.StepUntil(() => complete || failure != null, 3000));
		return (names, updates, failure);
	}

	// A first launch downloads and unpacks every bundle and takes the version; the next launch (a new process: the
	// patcher's hash cache empty) asks again only for the bundle whose SHA1 changed, and refuses it when the file it gets
	// has another SHA1, after one more try, keeping the version it had.
	[Fact]
	public void PatcherUnpacksTheServedBundlesAndRefusesOneWhoseSha1Differs()
	{
		Game.SetConfig(new GameJSON.Config { api_url = serverUrl + "/api/", patch_url_android = serverUrl });
		byte[] monsters = Encoding.UTF8.GetBytes("monster bundle"), maps = Encoding.UTF8.GetBytes("map bundle");
		Publish(3, ("monsters", monsters, null), ("maps", maps, null));
		// Reset, so an earlier test's downloads don't count here.
		Patcher.downloaded = 0;

		var first = RunPatch();
		Assert.Null(first.failure);
		Assert.Equal(new[] { "monsters", "maps" }, first.pending);
		// done/total, fraction, next name: after 1 of 2 the fraction is 0.5 and maps is next; at
		// the end, MENU_91's text.
		Assert.Equal(new[] { "1/2 0.5 maps", "2/2 1 " + Locale.t("MENU_91") }, first.updates);
		Assert.Equal(monsters, File.ReadAllBytes(Patcher.GetPathByName("monsters")));
		Assert.Equal(maps, File.ReadAllBytes(Patcher.GetPathByName("maps")));
		Assert.Equal(3, Patcher.localVersion);
		Assert.InRange(Patcher.timeUsed, 0, 5);
		// The downloaded zip is removed once unpacked.
		Assert.False(File.Exists(Path.Combine(Patcher.GetTemporaryPath(), "patch.zip")));

		((Dictionary<string, string>)typeof(Patcher).GetField("localFiles", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		// Maps is listed with the SHA1 of other content than it serves, so the check must fail.
		Publish(4, ("monsters", monsters, null), ("maps", Encoding.UTF8.GetBytes("broken map bundle"), Sha1(Encoding.UTF8.GetBytes("new map bundle"))));
		var second = RunPatch();
		Assert.Equal(new[] { "maps" }, second.pending);
		Assert.Equal(Patcher.Error.HASH_ERROR, second.failure);
		// The first download and one retry, then the failure.
		Assert.Equal(2, asked.Count(p => p == "/4/maps.zip"));
		Assert.Equal(3, Patcher.localVersion);
		Assert.Empty(Host.errors);
	}
}
