using System.Collections.Generic;

/// <summary>
/// A floor of a stage, from a floorList row:
/// floorId|stageId|index|name|stamina|waveCount|monsterId|stoneType|maxTeamCost|tutorialStep
/// (an empty stoneType takes the stage's; an empty tutorialStep is PHASE_OVER). Waves come with floor/enter.
/// </summary>
public class Floor {
	public int floorId;
	public int stageId;
	public int index;
	public string name;
	public int stamina;
	public int waveCount;
	public int monsterId;
	public int maxTeamCost;
	public TutorialController.Step turorialStep = TutorialController.Step.PHASE_OVER;
	public List<Wave> waves = new List<Wave>();
	int _stoneType = -1;

	public Floor(string[] data) {
		floorId = int.Parse (data [0]);
		stageId = int.Parse (data [1]);
		index = int.Parse (data [2]);
		name = data [3];
		stamina = int.Parse (data [4]);
		waveCount = int.Parse (data [5]);
		monsterId = int.Parse (data [6]);
		if (data [7] != string.Empty) {
			_stoneType = int.Parse (data [7]);
		}
		maxTeamCost = int.Parse (data [8]);
		if (data.Length > 9 && data [9] != string.Empty) {
			turorialStep = (TutorialController.Step)int.Parse (data [9]);
		}
	}

	public Stage stage {
		get { return Game.database.stages [stageId]; }
	}

	public Stone stoneType {
		get { return (Stone)(_stoneType != -1 ? _stoneType : (int)stage.stoneType); }
	}

	public bool isLimitedCost {
		get { return maxTeamCost > 0; }
	}

	public bool isCleared {
		get { return Game.runtimeData.completedFloorIds.Contains (floorId); }
	}

	public bool canAccess {
		get { return ! Game.runtimeData.lockedFloorIds.Contains (floorId); }
	}

	public bool isNew {
		get { return ! isCleared && ! Game.runtimeData.playedFloorIds.Contains (floorId); }
	}

	/// <summary>Shown once the floor before it in its stage is cleared.</summary>
	public bool isAvailable {
		get {
			Floor previous;
			return ! stage.floors.TryGetValue (index - 1, out previous) || previous.isCleared;
		}
	}
}
