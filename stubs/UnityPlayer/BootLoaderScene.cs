// Stand-in for the content of the game's first scene, "BootLoader" (the scene file is not part of the project): its
// objects and scripts, with their inspector fields empty (art and prefabs are not part of the project).
using UnityEngine;

static partial class Program {
	static partial void BootLoaderSceneContent() {
		var boot = new GameObject("BootLoader");
		boot.AddComponent<Camera>();
		boot.AddComponent<BootLoader>();
		new GameObject("Boot_Prefab_Library").AddComponent<Boot_Prefab_Library>();
		new GameObject("Boot_Prefab_PrintTexture").AddComponent<Boot_Prefab_PrintTexture>();
	}

	static partial void PointAt(string serverUrl) { Core.Config.API_Config_Base_URL = serverUrl; }

	static partial void BootCompleted(ref bool completed) { completed = BootLoader.missionCompleted; }

	static partial void Report() {
		User user = Game.runtimeData.user;
		Debug.Log("[Player] Core.Config.API_Base_URL: " + Core.Config.API_Base_URL + (user == null ? "; no user logged in"
			: "; user " + user.uid + " '" + user.name + "' level " + user.level + ", " + user.coin + " coins, " + user.diamond + " diamonds"));
	}
}
