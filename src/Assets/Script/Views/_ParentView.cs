/*
 * Holds one step: whether a press starts it, a coroutine delegate for auto play, and a skip
 * delegate that defaults to null.
 */
using UnityEngine;

public class StepAction {
	public bool _isPressToStart;
	public IEnumeratorDelegate _autoPlayAction;
	public IEnumeratorDelegate _pressSkipAction;

	public StepAction (bool isPressToStart, IEnumeratorDelegate autoPlayAction, IEnumeratorDelegate pressSkipAction = null) {
		_isPressToStart = isPressToStart;
		_autoPlayAction = autoPlayAction;
		_pressSkipAction = pressSkipAction;
	}
}
