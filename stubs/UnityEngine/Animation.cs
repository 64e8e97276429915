// Engine stand-in for UnityEngine.Animation and AnimationState: no clips exist, so Play only marks the
// animation as playing until Stop; the states hold their values.
using System.Collections.Generic;

namespace UnityEngine {
	public class Animation : Behaviour {
		readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
		public bool isPlaying { get; private set; }
		public bool Play() => isPlaying = true;
		public bool Play(string animation) => isPlaying = true;
		public void Stop() => isPlaying = false;
		public AnimationState this[string name] {
			get {
				if (!_states.TryGetValue(name, out AnimationState s)) _states[name] = s = new AnimationState();
				return s;
			}
		}
	}
	public class AnimationState {
		public float speed { get; set; } = 1f;
	}
}
