/*
 * Active skill that plays a sound, re-initialises the puzzle elements through ReInitElement2, then
 * saves the game.
 */
using UnityEngine;

public class RandomElement : ActiveSkill {

	public RandomElement () {

	}

	public override void Activate (PlayerMonsterInstance playerMonster) {

		AudioController.PlayAudio (Sound1.instance.skill_changeElement);
		Puzzle.instance.ReInitElement2();
		
		RestoreGameplay.SaveGame();	
	}
}
