/*
 * Sets an hourglass animation's speed from a time limit and removes the object once the puzzle
 * timer exceeds that limit.
 */
using UnityEngine;

public class ClockAnimator : MonoBehaviour
{
	public float time;

	private void Start()
	{
		base.gameObject.animation["Hourglass"].speed = 10f / time;
	}

	private void Update()
	{
		if (Puzzle.timeBarCountDownTime > time)
		{
			Object.Destroy(base.gameObject);
		}
	}
}
