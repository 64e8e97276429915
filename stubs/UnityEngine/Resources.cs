// Engine stand-in for UnityEngine.Resources: art and prefabs are not part of the project, so a load gives a blank
// placeholder of the asked type (a GameObject when none is asked).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object asset;
			if (loaded.TryGetValue(key, out asset) && asset != null) return asset;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			bool isPrefab = systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance);
			if (isPrefab)
			{
				World.buildingAsset++;
				try
				{
					var go = new GameObject(name);
					asset = systemTypeInstance.IsInstanceOfType(go) ? go : go.components.FirstOrDefault(systemTypeInstance.IsInstanceOfType);
				}
				finally { World.buildingAsset--; }
				if (asset == null) return null;
			}
			else
			{
				asset = (Object)(systemTypeInstance.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(systemTypeInstance, true) : RuntimeHelpers.GetUninitializedObject(systemTypeInstance));
				asset.name = name;
			}
			loaded[key] = asset;
			return asset;
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			IEnumerable<Object> all = World.objects.SelectMany(go => new Object[] { go }.Concat(go.components)).Concat(loaded.Values);
			return all.Where(o => o != null && type.IsInstanceOfType(o)).Distinct().ToArray();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var entry in loaded.Where(e => ReferenceEquals(e.Value, assetToUnload)).ToList()) loaded.Remove(entry.Key);
		}

		/// <summary>
		/// Finishes at once and unloads nothing, whereas Unity frees assets that are no longer
		/// referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}
}
