// Stand-in for iTween (Bob Berkebile, pixelplacement.com), in the game's variant whose callbacks are method names
// (sent with SendMessage to the tweened object) or Action<object> delegates. As in iTween, each tween is an iTween
// component on its object, run by the engine's frame loop: delay, time, easing, ping-pong loops, callbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each call adds an iTween component to the target; its Update waits out the delay, sets the start
/// and end values, eases between them every frame, then either ends or runs back for ping-pong.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutExpo, linear, easeInCubic, easeOutCubic, easeInQuart, easeOutQuart, easeInOutQuad, easeOutCirc, easeOutBack, easeInOutBack, easeInOutElastic }
	public enum LoopType { none, pingPong }

	Hashtable args;
	string type;
	float time, delay, wait, runningTime, percentage;
	bool running, reverse, looped, paused, disposed, isLocal;
	EaseType ease;
	LoopType loop;
	Vector3 v0, v1;
	Color c0, c1;
	Renderer rend;
	AudioSource audioSource;
	object value;

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0) { Debug.LogError("Tween Error: Hash requires an even number of arguments!"); return null; }
		var hash = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length - 1; i += 2) hash.Add(args[i], args[i + 1]);
		return hash;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		if (!args.Contains("onupdate") || !args.Contains("from") || !args.Contains("to"))
		{
			Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property.");
			return;
		}
		Launch(target, args, "value");
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, CleanArgs(args), "move"); }
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		Transform t = target.transform;
		bool local = args.Contains("islocal") && (bool)args["islocal"];
		Vector3 to = local ? t.localPosition : t.position, from = Target(args, "position", to);
		if (local) t.localPosition = from; else t.position = from;
		args["position"] = to;
		Launch(target, args, "move");
	}

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, CleanArgs(args), "scale"); }
	public static void ScaleFrom(GameObject target, Vector3 scale, float time) { ScaleFrom(target, Hash("scale", scale, "time", time)); }
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		Vector3 to = target.transform.localScale;
		target.transform.localScale = Target(args, "scale", to);
		args["scale"] = to;
		Launch(target, args, "scale");
	}

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, CleanArgs(args), "rotate"); }

	public static void FadeTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		if (args.Contains("alpha")) args["a"] = args["alpha"];
		ColorTo(target, args);
	}

	// Tweens the renderer's material colour of the object and (each without callbacks) of its children.
	public static void ColorTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		foreach (Transform child in target.transform)
		{
			var copy = (Hashtable)args.Clone();
			copy["ischild"] = true;
			ColorTo(child.gameObject, copy);
		}
		if (!args.Contains("easetype")) args["easetype"] = EaseType.linear;
		Launch(target, args, "color");
	}

	public static void AudioTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		if (!args.Contains("easetype")) args["easetype"] = EaseType.linear;
		Launch(target, args, "audio");
	}

	public static void Stop(GameObject target) { foreach (iTween t in On(target)) t.Dispose(); }
	public static void Stop(GameObject target, bool includechildren)
	{
		Stop(target);
		if (includechildren) foreach (Transform child in target.transform) Stop(child.gameObject, true);
	}
	public static void StopByName(GameObject target, string name) { foreach (iTween t in On(target)) if (name.Equals(t.args["name"])) t.Dispose(); }
	public static void Pause(GameObject target) { foreach (iTween t in On(target)) t.paused = true; }
	public static void Resume(GameObject target) { foreach (iTween t in On(target)) t.paused = false; }

	// ---- setup ----
	// As iTween: keys in lower case, ints and doubles as floats.
	static Hashtable CleanArgs(Hashtable args)
	{
		var clean = new Hashtable(args.Count);
		foreach (DictionaryEntry e in args)
			clean[e.Key.ToString().ToLower()] = e.Value is int ? (float)(int)e.Value : e.Value is double ? (float)(double)e.Value : e.Value;
		return clean;
	}

	static void Launch(GameObject target, Hashtable args, string type)
	{
		iTween t = target.AddComponent<iTween>();
		t.args = args;
		t.type = type;
		// This stub never reads "speed" or "ignoretimescale". In iTween, a speed sets the time
		// from the distance to cover, and ignoretimescale runs the tween on unscaled time; here
		// Time.deltaTime always drives it.
		t.time = args.Contains("time") ? (float)args["time"] : 1f;
		t.wait = t.delay = args.Contains("delay") ? (float)args["delay"] : 0f;
		t.ease = args.Contains("easetype") ? Parse(args["easetype"], EaseType.easeOutExpo) : EaseType.easeOutExpo;
		// This stub knows only none and pingPong. iTween's "loop" type falls back to none here,
		// with a warning.
		t.loop = args.Contains("looptype") ? Parse(args["looptype"], LoopType.none) : LoopType.none;
		t.isLocal = args.Contains("islocal") && (bool)args["islocal"];
	}

	static T Parse<T>(object v, T fallback) where T : struct
	{
		if (v is T) return (T)v;
		T parsed;
		if (v is string && Enum.TryParse((string)v, true, out parsed)) return parsed;
		Debug.LogWarning("iTween: Unsupported " + typeof(T).Name + " supplied! Default will be used.");
		return fallback;
	}

	static Vector3 Target(Hashtable args, string key, Vector3 v)
	{
		if (args.Contains(key)) return (Vector3)args[key];
		if (args.Contains("x")) v.x = (float)args["x"];
		if (args.Contains("y")) v.y = (float)args["y"];
		if (args.Contains("z")) v.z = (float)args["z"];
		return v;
	}

	static List<iTween> On(GameObject go)
	{
		var list = new List<iTween>();
		foreach (iTween t in go.GetComponentsInChildren<iTween>(true)) if (t.gameObject == go && !t.disposed) list.Add(t);
		return list;
	}

	// ---- running (iTween's TweenStart, TweenUpdate, TweenComplete) ----
	void Update()
	{
		if (paused || disposed) return;
		if (!running)
		{
			if (wait > 0 && (wait -= Time.deltaTime) > 0) return;
			Begin();
		}
		if (reverse ? percentage > 0 : percentage < 1)
		{
			Apply();
			CallBack("onupdate", value);
			runningTime += Time.deltaTime;
			percentage = time > 0 ? runningTime / time : 1f;
			if (reverse) percentage = 1 - percentage;
		}
		else Complete();
	}

	void Begin()
	{
		CallBack("onstart", null);
		if (!looped)
		{
			if (type != "value") foreach (iTween t in On(gameObject)) if (t != this && t.running && t.type == type) t.Dispose();
			Targets();
		}
		running = true;
	}

	void Complete()
	{
		running = false;
		percentage = percentage > 0.5f ? 1f : 0f;
		Apply();
		if (type == "value") CallBack("onupdate", value);
		if (loop == LoopType.none) Dispose();
		else { reverse = !reverse; runningTime = 0; wait = delay; looped = true; }
		CallBack("oncomplete", null);
	}

	void Dispose() { disposed = true; running = false; Destroy(this); }

	/// <summary>
	/// This stub ignores "oncompletetarget" and the "…params" keys. onupdate gets the tweened value
	/// and the others get null, always on the tweened object. iTween sends to the given target with
	/// the given parameters.
	/// </summary>
	void CallBack(string key, object param)
	{
		if (!args.Contains(key) || args.Contains("ischild")) return;
		var action = args[key] as Action<object>;
		if (action != null) action(param);
		else gameObject.SendMessage((string)args[key], param, SendMessageOptions.DontRequireReceiver);
	}

	void Targets()
	{
		Transform t = transform;
		switch (type)
		{
			case "value":
				if (args["from"] is Color) { c0 = (Color)args["from"]; c1 = (Color)args["to"]; }
				else { v0.x = (float)args["from"]; v1.x = (float)args["to"]; }
				break;
			case "move": v0 = isLocal ? t.localPosition : t.position; v1 = Target(args, "position", v0); break;
			case "scale": v0 = t.localScale; v1 = Target(args, "scale", v0); break;
			case "rotate":
				v0 = isLocal ? t.localEulerAngles : t.eulerAngles;
				v1 = Target(args, "rotation", v0);
				v1 = new Vector3(Clerp(v0.x, v1.x), Clerp(v0.y, v1.y), Clerp(v0.z, v1.z));
				break;
			case "color":
				rend = GetComponent<Renderer>();
				if (rend != null) c0 = c1 = rend.material.color;
				// Only the alpha changes here. iTween's ColorTo also reads "color" and "r", "g",
				// "b".
				if (args.Contains("a")) c1.a = (float)args["a"];
				break;
			case "audio":
				// This stub requires "audiosource" and only tweens volume. iTween falls back to
				// the object's own AudioSource and also tweens "pitch".
				audioSource = (AudioSource)args["audiosource"];
				v0.x = audioSource.volume; v1.x = (float)args["volume"];
				break;
		}
	}

	void Apply()
	{
		Transform t = transform;
		switch (type)
		{
			case "value": value = args["from"] is Color ? (object)Ease(c0, c1) : Ease(v0.x, v1.x); break;
			case "move": if (isLocal) t.localPosition = Ease(v0, v1); else t.position = Ease(v0, v1); break;
			case "scale": t.localScale = Ease(v0, v1); break;
			case "rotate": if (isLocal) t.localEulerAngles = Ease(v0, v1); else t.eulerAngles = Ease(v0, v1); break;
			case "color": if (rend != null) rend.material.color = Ease(c0, c1); break;
			case "audio": audioSource.volume = Ease(v0.x, v1.x); break;
		}
	}

	// Shortest way round for angles, as iTween's clerp.
	static float Clerp(float start, float end)
	{
		if (end - start < -180f) return end + 360f;
		if (end - start > 180f) return end - 360f;
		return end;
	}

	Vector3 Ease(Vector3 a, Vector3 b) { return new Vector3(Ease(a.x, b.x), Ease(a.y, b.y), Ease(a.z, b.z)); }
	Color Ease(Color a, Color b) { return new Color(Ease(a.r, b.r), Ease(a.g, b.g), Ease(a.b, b.b), Ease(a.a, b.a)); }

	// iTween's easing equations for the ease types the game uses (easeOutExpo is iTween's default).
	float Ease(float start, float end)
	{
		float p = percentage, d = end - start;
		if (p <= 0) return start;
		if (p >= 1) return end;
		const float S = 1.70158f;
		switch (ease)
		{
			case EaseType.linear: return start + d * p;
			case EaseType.easeInCubic: return d * p * p * p + start;
			case EaseType.easeOutCubic: p--; return d * (p * p * p + 1) + start;
			case EaseType.easeInQuart: return d * p * p * p * p + start;
			case EaseType.easeOutQuart: p--; return -d * (p * p * p * p - 1) + start;
			case EaseType.easeInOutQuad: p *= 2; if (p < 1) return d / 2 * p * p + start; p--; return -d / 2 * (p * (p - 2) - 1) + start;
			case EaseType.easeOutCirc: p--; return d * MathF.Sqrt(1 - p * p) + start;
			case EaseType.easeOutBack: p--; return d * (p * p * ((S + 1) * p + S) + 1) + start;
			case EaseType.easeInOutBack:
			{
				const float s = S * 1.525f;
				p *= 2;
				if (p < 1) return d / 2 * (p * p * ((s + 1) * p - s)) + start;
				p -= 2;
				return d / 2 * (p * p * ((s + 1) * p + s) + 2) + start;
			}
			case EaseType.easeInOutElastic:
			{
				const float period = 0.3f, s = period / 4;
				p = p * 2 - 1;
				float wave = MathF.Sin((p - s) * (2 * MathF.PI) / period);
				if (p < 0) return -0.5f * d * MathF.Pow(2, 10 * p) * wave + start;
				return d * MathF.Pow(2, -10 * p) * wave * 0.5f + end;
			}
			default: return d * (-MathF.Pow(2, -10 * p) + 1) + start;
		}
	}
}
