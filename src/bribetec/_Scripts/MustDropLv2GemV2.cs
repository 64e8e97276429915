/// <summary>
/// 強化珠落下: whenever gems of the element are erased, up to numOfLv2 of the gems that drop in are level-2 gems of
/// the element (Puzzle.mustDropNumOfLv2, read by Puzzle.passNextEatGem right after this event).
/// </summary>
public class MustDropLv2GemV2 : PassiveSkill2
{
	int _element;
	int _numOfLv2;

	public MustDropLv2GemV2(int element, int numOfLv2)
	{
		_element = element;
		_numOfLv2 = numOfLv2;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		eventCalledBeforeNewGemMoveDown += theFunction;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		eventCalledBeforeNewGemMoveDown -= theFunction;
	}

	void theFunction()
	{
		if(Puzzle.haveErasedEachGemMoveDown[_element] > 0 && Puzzle.mustDropNumOfLv2[_element] < _numOfLv2)
		{
			Puzzle.mustDropNumOfLv2[_element] = _numOfLv2;
		}
	}
}
