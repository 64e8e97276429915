// Engine stand-in for Unity's player loop: the scene, script callbacks, coroutines, Invoke, destruction and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static int buildingAsset;
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly List<Load> loads = new List<Load>();
		static readonly List<GameObject> deferred = new List<GameObject>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
		static int deferDepth;
		static double fixedTime;

		sealed class Invocation { internal MonoBehaviour owner; internal string method; internal double at; internal float rate; internal bool cancelled; }
		sealed class Load { internal string name; internal bool additive; internal AsyncOperation op; }

		// ---- script callbacks (found by name on the script's class chain, any visibility) ----
		internal static MethodInfo FindMethod(Type type, string name, object arg)
		{
			var key = (type, name, arg == null ? null : arg.GetType());
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) { found = m; if (arg == null) break; }
					else if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { found = m; if (arg != null) break; }
				}
			methods[key] = found;
			return found;
		}

		internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Debug.LogException(e); return null; }
		}

		static void Message(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, null);
			if (m != null && m.GetParameters().Length == 0) Call(mb, m, null);
		}

		// ---- activation: Awake, OnEnable, OnDisable ----
		internal static void BeginDefer() { deferDepth++; }
		internal static void EndDefer()
		{
			if (--deferDepth > 0) return;
			GameObject[] pending = deferred.ToArray();
			deferred.Clear();
			foreach (GameObject go in pending) if (!go.destroyed) Refresh(go);
		}

		internal static void Refresh(GameObject go)
		{
			if (go.isAsset || go.destroyed) return;
			if (deferDepth > 0) { if (!deferred.Contains(go)) deferred.Add(go); return; }
			foreach (Component c in go.components.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb != null) RefreshScript(mb);
			}
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		internal static void RefreshScript(MonoBehaviour mb)
		{
			GameObject go = mb.gameObject;
			if (go.isAsset || mb.destroyed) return;
			if (deferDepth > 0) { if (!deferred.Contains(go)) deferred.Add(go); return; }
			if (!mb.awoken && go.activeInHierarchy) { mb.awoken = true; Message(mb, "Awake"); }
			if (mb.destroyed) return;
			bool active = go.activeInHierarchy, on = active && mb.enabledField;
			if (on && !mb.on) { mb.on = true; Message(mb, "OnEnable"); }
			else if (!on && mb.on) { mb.on = false; Message(mb, "OnDisable"); }
			if (!active) StopCoroutines(mb, null);
		}

		// ---- frame ----
		internal static void Frame()
		{
			RunLoads();
			Time.Advance();
			Input.NextFrame();
			foreach (MonoBehaviour mb in scripts.ToArray())
				if (mb.on && !mb.started && !mb.destroyed)
				{
					mb.started = true;
					MethodInfo start = FindMethod(mb.GetType(), "Start", null);
					if (start == null || start.GetParameters().Length != 0) continue;
					var routine = Call(mb, start, null) as IEnumerator;
					if (routine != null) StartCoroutine(mb, routine, null);
				}
			for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-6; fixedTime -= Time.fixedDeltaTime) Run("FixedUpdate");
			Run("Update");
			RunInvokes();
			RunCoroutines();
			Run("LateUpdate");
			RunDestroys();
			RunLoads();
		}

		static void Run(string callback)
		{
			foreach (MonoBehaviour mb in scripts.ToArray())
				if (mb.on && mb.started && !mb.destroyed) Message(mb, callback);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
		{
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = mb, routine = routine, method = method };
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || c.done) { c.done = true; return; }
			object y = c.routine.Current;
			c.yieldFrame = Time.frameCount;
			var w = y as WaitForSeconds;
			if (w != null) c.resumeAt = Time.timeD + w.seconds;
			var nested = y as IEnumerator;
			c.wait = nested != null ? StartCoroutine(c.owner, nested, null) : y;
		}

		static bool Ready(Coroutine c)
		{
			if (Time.frameCount <= c.yieldFrame) return false;
			object w = c.wait;
			if (w is WaitForSeconds) return Time.timeD >= c.resumeAt - 1e-6;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			// Any other yielded value, including WaitForEndOfFrame and WaitForFixedUpdate, resumes
			// at the next frame's coroutine step after Update. Unity resumes WaitForEndOfFrame at
			// the end of the same frame and WaitForFixedUpdate after the fixed update.
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && !c.owner.destroyed && Ready(c)) Resume(c);
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
		}

		internal static void StopCoroutines(MonoBehaviour mb, string method)
		{
			foreach (Coroutine c in coroutines)
				if (ReferenceEquals(c.owner, mb) && (method == null || c.method == method)) c.done = true;
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = mb, method = method, at = Time.timeD + time, rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour mb, string method)
		{
			foreach (Invocation i in invokes) if (ReferenceEquals(i.owner, mb) && i.method == method) i.cancelled = true;
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.cancelled || i.owner.destroyed || Time.timeD < i.at - 1e-6 || !i.owner.gameObject.activeInHierarchy) continue;
				if (i.rate > 0) i.at = Math.Max(i.at + i.rate, Time.timeD + 1e-5); else i.cancelled = true;
				MethodInfo m = FindMethod(i.owner.GetType(), i.method, null);
				if (m == null || m.GetParameters().Length != 0) { Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called."); i.cancelled = true; }
				else Call(i.owner, m, null);
			}
			invokes.RemoveAll(i => i.cancelled || i.owner.destroyed);
		}

		// ---- destruction ----
		internal static void Destroy(Object obj, float delay)
		{
			if (obj != null) destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeD + delay));
		}

		static void RunDestroys()
		{
			foreach (var entry in destroyQueue.ToArray())
				if (entry.Value <= Time.timeD + 1e-6) { destroyQueue.Remove(entry); DestroyNow(entry.Key); }
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			var go = obj as GameObject;
			var c = obj as Component;
			if (go != null)
			{
				go.transform.Attach(null);
				DestroyTree(go);
			}
			else if (c != null) { Finish(c); c.gameObject.components.Remove(c); }
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray()) Finish(c);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void Finish(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb != null && !mb.destroyed)
			{
				if (mb.on) { mb.on = false; Message(mb, "OnDisable"); }
				if (mb.awoken) Message(mb, "OnDestroy");
				StopCoroutines(mb, null);
				scripts.Remove(mb);
			}
			c.destroyed = true;
		}

		internal static void DestroyAll(bool keep)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentT == null && !(keep && kept.Contains(go))) DestroyNow(go);
		}

		// ---- levels ----
		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			var op = new AsyncOperation();
			loads.Add(new Load { name = name, additive = additive, op = op });
			return op;
		}

		static void RunLoads()
		{
			while (loads.Count > 0)
			{
				Load load = loads[0];
				loads.RemoveAt(0);
				Action setup;
				if (!scenes.TryGetValue(load.name, out setup))
					Debug.LogError("Level '" + load.name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				else
				{
					if (!load.additive) { DestroyAll(true); Time.LevelLoaded(); }
					BeginDefer();
					try { setup(); }
					catch (Exception e) { Debug.LogException(e); }
					finally { EndDefer(); }
				}
				load.op.done = true;
			}
		}

		internal static void Reset(bool keepScenes)
		{
			loads.Clear(); deferred.Clear(); deferDepth = 0; buildingAsset = 0;
			DestroyAll(false);
			kept.Clear(); objects.Clear(); scripts.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
			if (!keepScenes) scenes.Clear();
			fixedTime = 0;
		}
	}
}
