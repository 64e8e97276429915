/*
 * Builds and sends every game server request. All `Request` overloads fill in no-op callbacks or a
 * null parameter set and then call `_startURLRequest`. That method picks the base URL and moves
 * listed keys into a separate POST set. It then adds session and device fields and a hash computed
 * over the path and query. Finally it wraps the callbacks so `Game` hears about completion,
 * failure and waiting, and sends according to network reachability. The returned `Result` holds
 * that hash, which stays empty for the platform config request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using System.Linq;

public class API {
	/// <summary>
	/// Each value is cast to int and passed as the first argument of `URLRequest.Send`; `SLIENT`
	/// also suppresses the no-network notice.
	/// </summary>
	public enum Mode {
		SLIENT				= -1,
		RETRYONLY			= 1,
		RETRYWITHTIPS		= 2,
		RETRYWITHLOADING	= 3,
		NORMAL				= 1000,
		INSTANT				= 0
	}
	public static bool instantDialog	= false;
	public static bool forceShowWaiting	= false;
	public static string last_request_url = string.Empty;

	public class Result {
		public string hash = string.Empty;
	}

	public static Result Request(string path, Mode mode = Mode.NORMAL) {
		return Request(path, delegate(URLRequest r) {}, delegate(URLRequest r) {}, mode);
	}

	public static Result Request(string path, Dictionary<string, object> param, Mode mode = Mode.NORMAL) {
		return Request(path, param, delegate(URLRequest r) {}, delegate(URLRequest r) {}, mode);
	}

	public static Result Request(string path, Action<URLRequest> onSuccess, Mode mode = Mode.NORMAL) {
		return Request(path, onSuccess, delegate(URLRequest r) {}, mode);
	}

	public static Result Request(string path, Dictionary<string, object> param, Action<URLRequest> onSuccess, Mode mode = Mode.NORMAL) {
		return Request(path, param, onSuccess, delegate(URLRequest r) {}, mode);
	}

	public static Result Request(string path, Action<URLRequest> onSuccess, Action<URLRequest> onFailed, Mode mode = Mode.NORMAL) {
		return Request(path, null, onSuccess, onFailed, mode);
	}

	public static Result Request(string path, Dictionary<string, object> param, Action<URLRequest> onSuccess, Action<URLRequest> onFailed, Mode mode=Mode.NORMAL) {
		return _startURLRequest(path, param, onSuccess, onFailed, mode);
	}

	static Result _startURLRequest(string path, Dictionary<string, object> param, Action<URLRequest> onSuccess, Action<URLRequest> onFailed, Mode mode=Mode.NORMAL) {
		Result result = new Result();
		ViewController.UnloadResources(false);

		string baseURL = string.Empty;
		Dictionary<string,object> postParams = new Dictionary<string,object>();
		// Keys listed here are taken out of the query parameters and passed as the second set to
		// `WithParam`, so they are not part of the hash.
		List<string> postParamFilter  = new List<string>() {
			"transectionReceipt",
			"logmessage",
			"logwarning",
			"file",
			"textures",
			"restoreDump",
			"savedTransactions"
		};

		// Only the platform config file path uses the config base URL; every other path uses the
		// API base URL.
		if(path == "config/" + Native.SystemInformation.Namespace + "/" + Native.SystemInformation.Platform.ToLower() + ".json") {
			baseURL = Core.Config.API_Config_Base_URL;
		}
		else {
			baseURL = Core.Config.API_Base_URL;
		}

		// A caller-supplied dictionary is changed in place: filtered keys are removed and fields
		// are added. `Dictionary.Add` throws if the caller already supplied a key such as "uid" or
		// "version".
		if (param == null) {
			param	= new Dictionary<string, object>();
		} else {
			IEnumerable<KeyValuePair<string, object>> results = param.Where(item => postParamFilter.Contains(item.Key));
			postParams = results.ToDictionary(item => item.Key, item => item.Value);
			foreach(KeyValuePair<string, object> source in postParams) {
				param.Remove(source.Key);
			}
		}

		if(path != "config/" + Native.SystemInformation.Namespace + "/" + Native.SystemInformation.Platform.ToLower() + ".json") {
			if (Game.runtimeData.user != null) {
				param.Add("uid",			Game.runtimeData.user.uid);
				param.Add("session",		Game.runtimeData.user.session);
			}
			param.Add("language",		Native.SystemInformation.Locale);
			param.Add("platform",		Native.SystemInformation.Platform.ToLower());
			param.Add("version",		Native.SystemInformation.Version);
			param.Add("timestamp",		Watchdog.GetTimeStamp().ToString());
			param.Add("timezone",		Native.SystemInformation.TimeZone);

			if (Game.Config.isMyFavChanged) {
				param.Add("bookmarks",	PlayerPrefs.GetString("USER_BOOKMARK", string.Empty));
			}

			// The hash covers "/api/" plus the path plus the query built from `param` as it stands
			// here, so any field added after this line is not covered by it.
			result.hash = Checksum.GetHash(string.Format("/api/{0}{1}", path, URLBuilder.BuildQuery(param, true)), string.Empty);
			param.Add("hash",			result.hash);
		}

		// On success, `NetworkCompleted` is skipped for "floor/enter". `isMyFavChanged` is cleared
		// for any path not starting with "config/", so bookmarks keep being sent until such a
		// request succeeds.
		URLRequest urlRequest = new URLRequest(baseURL + path, delegate(URLRequest request) {
			if(path != "floor/enter") {
				Game.NetworkCompleted(request);
			}
			if(path.IndexOf("config/") != 0) {
				Game.Config.isMyFavChanged = false;
			}
			onSuccess(request);
		}, delegate(URLRequest request) {
			Game.NetworkFailed(request);
			onFailed(request);
		}, delegate() { 
			Game.NetworkWaiting(); 
		}).WithParam(param, postParams);

		// Unknown states fall into `NotReachable`, so nothing is sent. On carrier data the mode is
		// used as given with 15000. On local network `NORMAL` becomes `INSTANT` and 30000 is used.
		switch(Application.internetReachability) {
			default:
			case NetworkReachability.NotReachable:
				if(mode != Mode.SLIENT) {
					Game.NetworkNotavailable(urlRequest);
				}
				break;
			case NetworkReachability.ReachableViaCarrierDataNetwork:
				urlRequest.Send((int)mode, 15000);
				break;
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				if(mode == Mode.NORMAL) {
					mode = Mode.INSTANT;
				}
				urlRequest.Send((int)mode, 30000);
				break;
		}

		// The result is returned right away, before any response arrives.
		return result;
	}
}
