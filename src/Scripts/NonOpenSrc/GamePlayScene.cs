using UnityEngine;


/// <summary>
/// Only one scene need to be created.
/// </summary>
/// <description>
/// For quicker implementation, GamePlayScene class is derived from Scene class.
/// Store common attributes among ingame scene.
/// </description>
public class GamePlayScene : Scene 
{
	/// <summary>
	/// Inherits Scene's Awake, so waking this object also loads BootLoader.
	/// </summary>
	public GamePlayScene () {}
}
