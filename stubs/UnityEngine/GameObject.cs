// Engine stand-in for UnityEngine.GameObject: components, activation and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool isAsset;
		internal bool activeSelfField = true;
		readonly Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			isAsset = World.buildingAsset > 0;
			tr = (Transform)AddRaw(typeof(Transform));
			if (!isAsset) World.objects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy { get { return activeSelfField && (tr.parentT == null || tr.parentT.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value) { if (activeSelfField == value) return; activeSelfField = value; World.Refresh(this); }
		public void SetActiveRecursively(bool state) { SetTree(this, state); World.Refresh(this); }
		static void SetTree(GameObject go, bool state) { go.activeSelfField = state; foreach (Transform c in go.tr.children) SetTree(c.gameObject, state); }

		internal Component AddRaw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			var mb = c as MonoBehaviour;
			if (mb != null && !isAsset) World.scripts.Add(mb);
			return c;
		}
		public T AddComponent<T>() where T : Component { var c = (T)AddRaw(typeof(T)); World.Refresh(this); return c; }

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in tr.children) { found = child.gameObject.GetComponentInChildren<T>(); if (found != null) return found; }
			return default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var list = new List<T>(); Collect(list, includeInactive); return list.ToArray(); }
		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (c is T && !c.destroyed) list.Add((T)(object)c);
			foreach (Transform child in tr.children) child.gameObject.Collect(list, includeInactive);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			int receivers = 0;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
				{
					var mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					MethodInfo m = World.FindMethod(mb.GetType(), methodName, value);
					if (m == null) continue;
					receivers++;
					World.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
				}
			if (receivers == 0 && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
