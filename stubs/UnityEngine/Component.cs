// Engine stand-in for UnityEngine.Component and UnityEngine.Behaviour.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		/// <summary>
		/// Only the form without includeInactive exists on Component here; it leaves out inactive
		/// objects, as Unity's default does.
		/// </summary>
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Animation animation { get { return go.animation; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		// Bounds of the MeshFilter's mesh; without a mesh, a box of the given size at the origin.
		internal Bounds MeshBounds(Vector3 sizeWithout) { MeshFilter mf = GetComponent<MeshFilter>(); return mf == null || mf.mesh == null ? new Bounds(Vector3.zero, sizeWithout) : mf.mesh.bounds; }
		public void SendMessage(string methodName) { go.SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				var mb = this as MonoBehaviour;
				if (mb != null) World.RefreshScript(mb);
			}
		}
	}
}
