// Engine stand-in for Unity's object cloning (Object.Instantiate): copies a GameObject tree with its components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source == null && original is Component) source = ((Component)original).gameObject;
			if (source == null) { Object copy = original.ShallowCopy(); copy.name = original.name + "(Clone)"; return copy; }
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			World.BeginDefer();
			try
			{
				root = CloneTree(source, null, map);
				root.name = source.name + "(Clone)";
				Transform t = root.transform;
				t.localPosition = position ?? source.transform.position;
				t.localRotation = rotation ?? source.transform.rotation;
				foreach (var pair in map)
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				World.Refresh(root);
			}
			finally { World.EndDefer(); }
			return original is GameObject ? root : map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go.layer = source.layer; go.hideFlags = source.hideFlags; go.activeSelfField = source.activeSelfField;
			Transform s = source.transform, t = go.transform;
			map[source] = go; map[s] = t;
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			if (parent != null) t.Attach(parent);
			foreach (Component c in source.components.ToArray())
				if (!(c is Transform) && !c.destroyed) map[c] = go.AddRaw(c.GetType());
			foreach (Transform child in s.children.ToArray()) CloneTree(child.gameObject, t, map);
			return go;
		}

		// Copies the fields declared below the engine's own base classes; delegates are not serialized by Unity, so they are left as constructed.
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			var b = from as Behaviour;
			if (b != null) ((Behaviour)to).enabledField = b.enabledField;
			// Unlike Unity, which copies only serialized fields, this copies every instance field
			// declared on the component's own classes, private and [NonSerialized] ones included,
			// and skips only delegate fields.
			for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component) && type != typeof(Object); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(Fields))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object; Object mapped;
			if (o != null) return map.TryGetValue(o, out mapped) ? mapped : o;
			Array array = value as Array;
			if (array != null)
			{
				array = (Array)array.Clone();
				if (!array.GetType().GetElementType().IsValueType)
					for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
				return array;
			}
			if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			// Other reference values are shared with the original here, whereas Unity gives the
			// clone its own copy of each serializable class instance.
			return value;
		}
	}
}
