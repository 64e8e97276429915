using UnityEngine;

/// <summary>
/// Time config.
/// you should avoid using time constant in every scripts
/// put settings here and put into consideration
/// there are so many time, and they have some complex relationship
/// by designing this time config clearly, we could break freely
/// but you should understand every concept here~ :)
/// </summary>
public static class TimeConfig
{
	public const float PLAYERATTACK_FLYINGTIME = 0.3f;	//AnimateUI_Move 290, all the series
	public const float ENEMYATTACK_FLYINGTIME = 0.3f;
	public const float BEFOREDIETIME = 1f;			//AnimateUI_Move

	public const float SPERATE_EATGEM = 0.33f;		// time between eatingGem sound
	public const float SPERATE_ENEMYATTACK = 0.2f;		// time between them
	public const float SPERATE_PLAYERATTACK = 0.2f;
	/// <summary>
	/// A 0.03 s gap gives about 33 shake steps per second.
	/// </summary>
	public const float SPERATE_SHAKE = 0.03f;
	public const float SPERATE_COMBO = 0.4f;
	public const float SPERATE_ENEMYDISAPPEAR = 0.3f;

	/// <summary>
	/// static readonly, not const, so it is read at run time instead of being copied into each
	/// caller at compile time.
	/// </summary>
	public static readonly float LARGESKILL_Y_OFFSET = -0.25f;
	// note: you must make it a bit below to get the perfect shoot

	public const float LONG_ENEMYFLASHBEFOREATTACK = 0.05f;			// spend on flash of enemy color before be hurted (after attacks)
	public const float LONG_PLAYERMONSTERATTACKFLASH = 0.15f;			// spend on flash of a round, corperate with AnimationCurv_Blink
	public const float LONG_JUMPNDICATE = 0.46f;						// damge texture move up flying time
	public const float LONG_ENDHPEFFECT = 0.2f;

	// skill
	public const float LONG_SKILLEFFECT = 0.5f;				//wait for the effect to end

	// EOF skill
	// Eat reward
	public const float LONG_GETMONEYTIME = 0.5f;
	public const float LONG_GETITEMTIME = 0.75f;
	public const float LONG_ITEMANIMATION = 3f;

	// HP if changing
	public const float LOND_DISPLAYDAMAGERISINGTIME = 0.5f;  	// if it hold more than this then it disapper
	public const float LOND_HPCHNAGEPAHSEINOUT = 0.3f;		// the time display change
	/// <summary>
	/// Serves both as the catch-up time of the number in PlayerChangeHPDisplay.GainAmount and as
	/// the length of its scale pulse, so both finish together. Example: a gain of 46 damps at 100
	/// per second.
	/// </summary>
	public const float LOND_HPCHNAGESCALING = 0.46f;
	public const float WAIT_STARTENEMYATTACK = 0.1f;		// the time neigbor to the time range
	public const float WAIT_ENDENEMYATTACK = 0.2f;
	public const float WAIT_STARTPLAYERATTACK = 0.05f;
	public const float WAIT_ENDPLAYERATTACK = 0.2f;

	public const float LONG_ENEMYAPPEAR = 1f;
	public const float FACTOR_ENEMYROUNDFLASH = 0.4f;				// the multiple factor of enemy flash time

	// EOF

	// labyrinth
	public const float LAB_CAMERA_LOOKDOWN_ANGLE = 10f;
	public const float LAB_CAMERA_STARTX = -10f;
	public const float LAB_CAMERA_STARTY = 10f;
	public const float LAB_CAMERA_STARTZ = 3.2845f;
	public const float LAB_CAMERAHEIGHT = 2f;
	public const float FLOOR_STARTY = 8f;
	public const float TUNNEL_HEIGHT = 4.993573f;
	/// <summary>
	/// Width and depth hold the same value, so the tunnel floor is square.
	/// </summary>
	public const float TUNNEL_WIDTH = 11.641446f;
	public const float TUNNEL_DEPTH = 11.641446f;
	public const float ROAD_DEPTH = 100f;
	public const float TOWER_XDIFFERENCE = 6.9259257f;
	public const float TOWER_DISAPPEARZ = 11.67291f;

	public const float PUZZLE_INACTIVEMASK_TODARKTIME = 0.3f;
	public const float PUZZLE_INACTIVEMASK_TOLIGHTTIME = 0.3f;
	public const float PUZZLE_INACTIVEMASK_TRANSPARENCY = 0.3f;

	// EOF

	// puzzle
	public const float FAKE_PUZZLE_GEM_ROTATION_SPEED = 360f * 6;
	/// <summary>
	/// A count of gems, not a time, hence int.
	/// </summary>
	public const int numOfFakePuzzleGem = 7;
	public const float PUZZLE_GEM_MOVE_DOWN_ACCELERATION = 5;

	// combotxt
	public const float COMBOTEXT_TWINKLE_RATE = 0.02f;

	// timbar
	public const float TIMEBAR_BEFORESTARTTIME = 1f;
	public const float TIMEBAR_COUNTDOWNTIME = 5f;

	// EOF

	//placement
	public const float LARGESKILL_PARTICLE_INTERVAL = 0.15f;
	public const float LARGESKILL_Z_DISPERSE_DISTANCE = 2.0f;

	public const float ENEMY_DISTANCE_FROM_CAMERA = 5f;

	public const float DAMAGETEXT_TRAVELTIME = 0.55f;
	public const float DAMAGETEXT_STOPTIME = 0.5f;
	public const float DAMAGETEXT_PHASEOUTTIME = 0.3f;
	public const float DAMAGETEXT_XDISPLACEMENT = 0.4f;
	public const float DAMAGETEXT_YDISPLACEMENT = 3.5f;
	// EOF
}
