/*
 * Registers itself as instance, starts disabled at step 0; showTutorial is empty.
 */
using UnityEngine;

public class TutorSuggestion5 : Tutorial
{
	void Awake()
	{
		instance = this;
		this.enabled = false;
		step = 0;
	}
		
	public override void showTutorial()
	{
	
	}
}
