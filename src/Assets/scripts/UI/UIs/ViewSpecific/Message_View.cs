/*
 * Message view whose setup configures the left, right and back buttons when they exist; walk-in
 * defers to the base.
 */
using System;
using UnityEngine;

public class Message_View : View
{
	public override void Setup()
	{
		base.Setup();
		
		if(menuBtn_L != null) menuBtn_L.SetUp("Left", true, true);
		if(menuBtn_R != null) menuBtn_R.SetUp("Right", false, true);
		
		if(backBtn != null) backBtn.Setup();
	}
	
	void ShowMessages(System.Action action, int index = 0)
	{	
	}
	
	public override bool PreWalkIn()
	{
		return base.PreWalkIn();
	}
}
