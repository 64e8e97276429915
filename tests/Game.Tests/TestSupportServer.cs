// Test support for the jobs that go through the Game.* wrappers (GameAPIClasses.cs) with the client's own API,
// URLRequest and RespondChecker: the game server stand-in (one for the process), the BootLoader scene's scripts the
// wrappers need (inspector fields empty: the scene's art is not part of the project, so dialogs show nothing), and a
// player signed in the game's own way (Game.GetConfig, then Game.Register or Game.Login).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;

public abstract class ServerGameTest : GameTest
{
	protected static readonly StandInServer server = StandInServer.Start();

	protected ServerGameTest()
	{
		new GameObject("Boot_Prefab_Library").AddComponent<Boot_Prefab_Library>();
		Core.Config.API_Config_Base_URL = server.BaseUrl;
		TutorialController.currentStepIndex = (int)TutorialController.Step.PHASE_OVER;
	}

	// A new start of the application on this device (the saved data stay): the BootLoader scene with its BootLoader,
	// which boots the game from its Start on the next frame. CoreScene's content is not part of these tests.
	protected static BootLoader Boot()
	{
		Host.Reset();
		Core.Config.API_Base_URL = string.Empty;
		Host.RegisterScene("CoreScene", () => { });
		new GameObject("Boot_Prefab_Library").AddComponent<Boot_Prefab_Library>();
		GameObject boot = new GameObject("BootLoader");
		boot.AddComponent<Camera>();
		return boot.AddComponent<BootLoader>();
	}

	// Calls a Game wrapper with its success callback and runs frames until the callback has run.
	protected static void Run(Action<Action> call, int maxFrames = 3000)
	{
		bool done = false;
		call(() => done = true);
		Assert.True(Host.StepUntil(() => done, maxFrames), "no callback; errors: " + string.Join("\n", Host.errors));
	}

	// A new player on a device of its own (GAME_UNIQUE_KEY), registered as Register_PartnerConfirm_View does.
	protected static User RegisterNewUser(string name = "Tester", Element.ID element = Element.ID.FIRE)
	{
		Game.UniqueKey = Guid.NewGuid().ToString("N");
		Run(Game.GetConfig);
		Run(done => Game.Register(name, element, "device", string.Empty, string.Empty, done, () => Assert.Fail("register refused")));
		return Game.runtimeData.user;
	}

	// The device's saved player signed in again as at a new start (BootLoader's normal flow); a new one if none.
	protected static User Login()
	{
		if (!Game.localUserExists) RegisterNewUser();
		Game.Rebuild();
		Run(Game.GetConfig);
		Run(Game.Login);
		return Game.runtimeData.user;
	}

	// Enters a floor of stage 1 with the first team and the first helper offered, as the world map's views do.
	protected static void EnterFloor(int floorId)
	{
		Stage stage = Game.database.stages[1];
		Game.SetCurrentStage(stage);
		Game.SetCurrentFloor(stage.floors.Values.Single(f => f.floorId == floorId));
		Game.SetCurrentTeamIndex(0);
		Run(Game.GetHelperList);
		Game.SetCurrentSelectedHelper(Game.runtimeData.helpers[0]);
		Run(Game.EnterCurrentFloor);
	}
}
