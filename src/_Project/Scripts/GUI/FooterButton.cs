using UnityEngine;

// A tab button of the menu layer's footer: the finger over it lights its hover sprite in the footer.
public class FooterButton : Button
{
	public enum Identifier { INVENTORY, TEAM, SHOP, SOCIAL, WORLDMAP }

	public Identifier identifier;

	public override void Hover()
	{
		MenuLayer.ButtonHover(identifier);
	}

	public override void Leave()
	{
		MenuLayer.ButtonLeave(identifier);
	}
}
