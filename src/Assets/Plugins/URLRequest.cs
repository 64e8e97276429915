using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// An HTTP request over WWW, run by a coroutine: query params go in the URL, post params in a form body.
/// Send(mode, timeout) takes an API.Mode value, which decides:
///  - onWaiting: at once for INSTANT and RETRYWITHLOADING, after a second for NORMAL, never for the others;
///  - retry (Game.NetworkFailed): allowed for all but SLIENT, showing tips (RETRYWITHTIPS) or loading (INSTANT, RETRYWITHLOADING, NORMAL).
/// onFailed is called on an HTTP or network error and on a timeout; a later Send supersedes an earlier one.
/// </summary>
public class URLRequest {
	/// <summary>Loading times of the successful requests, in seconds (reported by floor/complete).</summary>
	public static float minLoadingTime = 0f;
	public static float maxLoadingTime = 0f;
	public static float averageLoadingTime = 0f;
	static int _loadedCount = 0;
	static Runner _runner;

	// API.Mode values (Send takes them as int).
	const int SLIENT = -1, INSTANT = 0, RETRYWITHTIPS = 2, RETRYWITHLOADING = 3, NORMAL = 1000;

	class Runner : MonoBehaviour {}

	string _url;
	Action<URLRequest> _onSuccess;
	Action<URLRequest> _onFailed;
	Action _onWaiting;
	Dictionary<string, object> _queryParams = new Dictionary<string, object>();
	Dictionary<string, object> _postParams = new Dictionary<string, object>();
	int _mode = NORMAL;
	int _timeout = 30000;
	int _sendCount = 0;

	public string RespondText { get; private set; }
	public int RespondCode { get; private set; }
	public byte[] RespondByteArray { get; private set; }

	public URLRequest(string url, Action<URLRequest> onSuccess, Action<URLRequest> onFailed, Action onWaiting) {
		_url = url;
		_onSuccess = onSuccess;
		_onFailed = onFailed;
		_onWaiting = onWaiting;
	}

	public URLRequest WithParam(Dictionary<string, object> queryParams, Dictionary<string, object> postParams) {
		_queryParams = queryParams ?? new Dictionary<string, object>();
		_postParams = postParams ?? new Dictionary<string, object>();
		return this;
	}

	public bool Slient {
		get { return _mode == SLIENT; }
	}

	public bool AllowRetry {
		get { return _mode != SLIENT; }
	}

	public bool RetryShowTips {
		get { return _mode == RETRYWITHTIPS; }
	}

	public bool RetryShowLoading {
		get { return _mode == RETRYWITHLOADING || _mode == INSTANT || _mode == NORMAL; }
	}

	int _waitingDelay {
		get {
			switch(_mode) {
				case NORMAL:				return 1000;
				case INSTANT:
				case RETRYWITHLOADING:	return 0;
				default:								return -1;
			}
		}
	}

	public void Send(int mode, int timeout) {
		_mode = mode;
		_timeout = timeout;
		Send();
	}

	public void Send() {
		if (_runner == null) {
			_runner = new GameObject("URLRequest").AddComponent<Runner>();
		}
		_runner.StartCoroutine(_Load(++_sendCount));
	}

	IEnumerator _Load(int sendId) {
		string url = _url;
		if (_queryParams.Count > 0) {
			url += (url.Contains("?") ? "&" : "?") + URLBuilder.BuildQuery(_queryParams, false);
		}
		WWW www;
		if (_postParams.Count > 0) {
			WWWForm form = new WWWForm();
			foreach (KeyValuePair<string, object> param in _postParams) {
				form.AddField(param.Key, Convert.ToString(param.Value, CultureInfo.InvariantCulture) ?? string.Empty);
			}
			www = new WWW(url, form);
		} else {
			www = new WWW(url);
		}

		float startTime = Time.realtimeSinceStartup;
		bool waitingShown = false;
		while (!www.isDone) {
			float elapsed = (Time.realtimeSinceStartup - startTime) * 1000f;
			if (elapsed >= _timeout) {
				www.Dispose();
				if (sendId == _sendCount) {
					RespondCode = 0;
					RespondText = "Request timed out";
					RespondByteArray = new byte[0];
					_onFailed(this);
				}
				yield break;
			}
			if (!waitingShown && _waitingDelay >= 0 && elapsed >= _waitingDelay && _onWaiting != null && sendId == _sendCount) {
				waitingShown = true;
				_onWaiting();
			}
			yield return null;
		}
		if (sendId != _sendCount) {
			yield break;
		}

		RespondCode = _StatusCode(www);
		RespondByteArray = www.bytes;
		if (string.IsNullOrEmpty(www.error)) {
			RespondText = www.text;
			_RecordLoadingTime(Time.realtimeSinceStartup - startTime);
			_onSuccess(this);
		} else {
			RespondText = www.error;
			_onFailed(this);
		}
	}

	/// <summary>The HTTP status from the "STATUS" header ("HTTP/1.1 200 OK"); 0 when no answer came.</summary>
	static int _StatusCode(WWW www) {
		string status;
		int code = 0;
		if (www.responseHeaders.TryGetValue("STATUS", out status)) {
			string[] parts = status.Split(' ');
			if (parts.Length > 1) {
				int.TryParse(parts[1], out code);
			}
		}
		return code;
	}

	static void _RecordLoadingTime(float seconds) {
		_loadedCount++;
		minLoadingTime = _loadedCount == 1 ? seconds : Mathf.Min(minLoadingTime, seconds);
		maxLoadingTime = Mathf.Max(maxLoadingTime, seconds);
		averageLoadingTime += (seconds - averageLoadingTime) / _loadedCount;
	}
}
