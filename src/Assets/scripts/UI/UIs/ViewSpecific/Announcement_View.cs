/*
 * Announcement view that adds nothing to the base View's setup or walk-in.
 */
using UnityEngine;

public class Announcement_View : View
{
	public override void Setup()
	{
		base.Setup();
	}
	
	public override bool PreWalkIn()
	{	
		return base.PreWalkIn();
	}

}
