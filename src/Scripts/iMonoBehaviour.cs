/*
 * Base MonoBehaviour whose transform and renderer properties hide the inherited ones, fetching
 * each component once and reusing the cached reference.
 */
using UnityEngine;

public class iMonoBehaviour : MonoBehaviour {
	private Transform _cachedTransform;
	public new Transform transform {
		get {
			if (_cachedTransform == null) {
				_cachedTransform = GetComponent<Transform>();
			}
			return _cachedTransform;
		}
	}

	private Renderer _cachedRenderer;
	public new Renderer renderer {
		get {
			if (_cachedRenderer == null) {
				_cachedRenderer = GetComponent<Renderer>();
			}
			return _cachedRenderer;
		}
	}
}
