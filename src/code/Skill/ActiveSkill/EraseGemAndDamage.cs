using UnityEngine;

/// <summary>
/// Erases every gem of the element (new random gems drop in) and damages all enemies with the attack times the
/// number of gems erased, in the damage element.
/// </summary>
public class EraseGemAndDamage : ActiveSkill
{
	protected int _element;
	int _damageElement;
	protected bool _countLv;	//a level-2 gem counts twice
	
	public EraseGemAndDamage(int element, int damageElement)
	{
		isAttackSkill = true;
		_element = element;
		_damageElement = damageElement;
	}
	
	protected virtual bool _IsErased(PuzzleGem puzzleGem)
	{
		return puzzleGem.element == _element;
	}
	
	public override bool CheckCanUse()
	{
		for(i = 0; i < BC.totalNumGem; i++)
		{
			if(_IsErased(Puzzle.puzzleGems[i]))
				return true;
		}
		return false;
	}
	
	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		AudioController.PlayAudio(Sound1.instance.explodeGem);
		
		int numErased = 0;
		for(i = 0; i < BC.totalNumGem; i++)
		{
			PuzzleGem puzzleGem = Puzzle.puzzleGems[i];
			if(_IsErased(puzzleGem))
			{
				numErased += _countLv ? puzzleGem.lv : 1;
				puzzleGem.Split();
				puzzleGem.changeRandomElement();
				puzzleGem.markedForRemoval = true;
			}
		}
		MovePuzzleGem.checkDetectWhenFinish = false;
		Puzzle.MoveGemDown();
		
		SkillInstance.skillEffect.largeEffect(_damageElement, _damageElement);
		SkillInstance.lab.DamageAllEnemy(playerMonster.mData.mAttack * numErased, _damageElement, playerMonster, true);
		RestoreGameplay.SaveGame(false);
	}
}

/// <summary>
/// EraseGemAndDamage where a level-2 gem erased counts as two.
/// </summary>
public class EraseGemAndDamageV2 : EraseGemAndDamage
{
	public EraseGemAndDamageV2(int element, int damageElement) : base(element, damageElement)
	{
		_countLv = true;
	}
}

/// <summary>
/// Erases every gem but those of the element and damages all enemies in the element.
/// </summary>
public class EraseGemExceptAndDamage : EraseGemAndDamage
{
	public EraseGemExceptAndDamage(int element) : base(element, element)
	{
	}
	
	protected override bool _IsErased(PuzzleGem puzzleGem)
	{
		return puzzleGem.element != _element;
	}
}
