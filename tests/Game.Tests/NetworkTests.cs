using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using GameServer;
using JsonFx.Json;
using UnityEngine;
using Xunit;

// The game's URLRequest against the game server stand-in (stubs/GameServer), read into GameJSON as RespondChecker reads it.
public class NetworkTests : GameTest
{
	/// <summary>
	/// Started once per test class and shared by its tests.
	/// </summary>
	static readonly StandInServer server = StandInServer.Start();

	static URLRequest Call(string url, Dictionary<string, object> query, Dictionary<string, object> post, int mode = 1000)
	{
		URLRequest done = null;
		// Any failure fails the test. The 30000 ms timeout is far above the 5 s the test waits.
		new URLRequest(url, r => done = r, r => Assert.Fail("failed: " + r.RespondCode + " " + r.RespondText), null).WithParam(query, post).Send(mode, 30000);
		Assert.True(Host.StepUntil(() => done != null, 5000));
		return done;
	}

	// The config file at the config address, as API asks for it (RETRYONLY, as Game.GetConfig): RespondChecker hands it
	// to the validator as a success, and it names the stand-in as the API address.
	[Fact]
	public void ConfigFileIsFetchedAndReadAsRespondCheckerReadsIt()
	{
		Core.Config.API_Config_Base_URL = server.BaseUrl;
		string path = "config/" + Native.SystemInformation.Namespace + "/" + Native.SystemInformation.Platform.ToLower() + ".json";
		URLRequest request = Call(Core.Config.API_Config_Base_URL + path, new Dictionary<string, object> { { "timestamp", "1" } }, null, 1);
		// Not Success, so a callback that never runs fails the check below.
		int code = -100;
		GameJSON.Config config = null;
		RespondChecker.Validate(request, (int respondCode, GameJSON.Config json) => { code = respondCode; config = json; });
		Assert.Equal(RespondChecker.Success, code);
		Assert.Equal(server.BaseUrl + "api/", config.api_url);
		Assert.Equal(0, config.showFacebook);
		Assert.Equal(200, request.RespondCode);
		// Loading-time statistics are updated by a completed request.
		Assert.True(URLRequest.maxLoadingTime > 0f && URLRequest.minLoadingTime <= URLRequest.averageLoadingTime);
	}

	// API sends most params in the query and the POST-only ones (restoreDump, logmessage, …) in a form body.
	[Fact]
	public void QueryAndFormParamsReachTheServer()
	{
		string key = Guid.NewGuid().ToString("N");
		URLRequest register = Call(server.BaseUrl + "api/user/register", new Dictionary<string, object> {
			{ "type", "device" }, { "name", "Tester" }, { "attribute", 2 }, { "uniqueKey", key }, { "deviceKey", "d" } }, null);
		GameJSON.Login login = JsonReader.Deserialize<GameJSON.Login>(register.RespondText);
		Assert.Equal(RespondChecker.Success, login.respond);
		Assert.True(login.data.isNewUser);
		Assert.Equal("Tester", login.user.name);
		// The helper card is the first card of team 0.
		Assert.Equal(login.user.helperCardId, int.Parse(login.user.team0Array.Split(',')[0]));

		// No query: uniqueKey goes only in the form body.
		URLRequest exist = Call(server.BaseUrl + "api/user/check_exist", null, new Dictionary<string, object> { { "uniqueKey", key } });
		Assert.True(JsonReader.Deserialize<GameJSON.Verify>(exist.RespondText).data.exist);
	}

	// onFailed: a closed port, an HTTP error, and a server that never answers (after onWaiting, at the timeout).
	[Fact]
	public void FailuresReachOnFailed()
	{
		// The port is taken and at once released, so nothing listens on it and the connection is
		// refused.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		URLRequest failed = null;
		bool succeeded = false;
		var slient = new URLRequest("http://127.0.0.1:" + closedPort + "/", r => succeeded = true, r => failed = r, () => Assert.Fail("waiting"));
		slient.Send(-1, 30000);
		Assert.True(Host.StepUntil(() => failed != null, 5000));
		// No HTTP answer, so the code is 0.
		Assert.Equal(0, failed.RespondCode);
		// Mode -1 makes a silent request with no retry.
		Assert.True(slient.Slient && !slient.AllowRetry);

		failed = null;
		new URLRequest(server.BaseUrl + "api/no/such/endpoint", r => succeeded = true, r => failed = r, null).Send(1000, 30000);
		Assert.True(Host.StepUntil(() => failed != null, 5000));
		Assert.Equal(404, failed.RespondCode);

		// Listening but never accepting or answering, so the request hangs until its timeout.
		var silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		try
		{
			failed = null;
			int waiting = 0;
			var instant = new URLRequest("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/", r => succeeded = true, r => failed = r, () => waiting++);
			var clock = Stopwatch.StartNew();
			instant.Send(0, 300);
			// With mode 0, Send calls onWaiting once, at once, before any answer.
			Assert.Equal(1, waiting);
			Assert.True(Host.StepUntil(() => failed != null, 5000));
			// Not before the 300 ms timeout; 3000 ms leaves room for slow frames.
			Assert.InRange(clock.ElapsedMilliseconds, 300, 3000);
			Assert.Equal(1, waiting);
			Assert.True(instant.AllowRetry && instant.RetryShowLoading && !instant.RetryShowTips);
		}
		finally { silent.Stop(); }
		Assert.False(succeeded);
	}
}
