using UnityEngine;

// A zone of the world map: the finger over it lights its highlight sprite, lifted on it enters the zone.
public class WorldMapZoneButton : Button
{
	public int identifier;
	public Zone zone;
	public tk2dSprite cloud_Sprite;
	public string highLightSpriteName;
	public Vector2 iconNew_Vector;
	public Vector2 iconBonus_Vector;

	public override void Hover()
	{
		WorldMap_WorldMap_View.ButtonHover(this);
	}

	public override void Leave()
	{
		WorldMap_WorldMap_View.ButtonLeave();
	}
}
