/*
 * Freezes or petrifies every enemy for some turns while forcing its element to a given value, then
 * restores the original element. The skill adds a status to all enemies. Activate records the
 * original element, Activate2 swaps the material, element and HP-bar colour, and
 * FunctionCalledEachEnemyRound counts down. DeActivate resets the shader at once but waits for the
 * end of the whole round to restore the element when a puzzle round is running. Save and the array
 * constructor write and read the same five values after a type tag of 2.
 */
using UnityEngine;
using System.Collections;

public class FreezeEnemyAndChangeElement : EnemyStatusActiveSkill
{
	int _changeToElement;
	
	public FreezeEnemyAndChangeElement(int numOfTurn, int changeToElement, int id)
	{
		_grouping = 2;
		_numOfTurn = numOfTurn;
		_changeToElement = changeToElement;
		_id = id;
	}
	
	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		ActiveSkillControl.instance.StartCoroutine(_DisplayClock());
	}
	
	IEnumerator _DisplayClock()
	{
		// Buttons are turned back on right after AddToAll is started, not when it completes.
		GUILibObject.DisableGUIButton();
		
		yield return new WaitForSeconds(.1f);
		GUILibObject.currentGUILayer = -10;
		
		ActiveSkillControl.instance.StartCoroutine(EnemyStatus.AddToAll(.25f, new FreezeEnemyAndChangeElementStatus(_numOfTurn, _changeToElement, _id), null));
		
		GUILibObject.EnableGUIButton();
	}
}

public class FreezeEnemyAndChangeElementStatus : EnemyStatus
{
	int _changeToElement;
	int _oriElement;
	
	Texture _monsterFaceTex;
	
	EnemyInstance _enemyInstance;
	
	bool partialDeactivated;
	bool skipActivate2;
	
	bool isRestoring;
	
	public FreezeEnemyAndChangeElementStatus(int numOfTurn, int changeToElement, int id)
	{
		turnLeft = numOfTurn;
		_changeToElement = changeToElement;
		this.id = id;
	}
	
	/// <summary>
	/// Reads the Save layout minus its leading tag. A status saved after partial deactivation sets
	/// skipActivate2, so the frozen material and element are not applied again.
	/// </summary>
	public FreezeEnemyAndChangeElementStatus(int[] saveArray, ref int saveArrayCounter)
	{
		isRestoring = true;
		turnLeft = saveArray[saveArrayCounter++];
		_changeToElement = saveArray[saveArrayCounter++];
		id = saveArray[saveArrayCounter++];
		_oriElement = saveArray[saveArrayCounter++];
		partialDeactivated = saveArray[saveArrayCounter++] != 0 ? true : false;
		
		if(partialDeactivated)
		{
			skipActivate2 = true;
		}
	}
	
	public override void Activate(EnemyInstance enemyInstance)
	{
		// A restored status has already read the original element from the save, and the enemy's
		// current element may be the changed one.
		if(!isRestoring)
			_oriElement = enemyInstance.mData.mElement;
		
		grouping = 2;
		
		_enemyInstance = enemyInstance;
		
		// The current texture is kept so Activate2 can put it onto the freeze or petrify material.
		_monsterFaceTex = enemyInstance.myR.material.mainTexture;
		
		if(_changeToElement == 1)
		{
			uv = 11;
			AudioController.PlayAudio(Sound1.instance.skill_freeze);
		}
		else
		{
			uv = 10;
			AudioController.PlayAudio(Sound1.instance.skill_petrify);
		}
		
		SkillInstance.SkillChangeElementEvent(enemyInstance, _changeToElement);
	}
	
	public override void Activate2(EnemyInstance enemyInstance)
	{
		if(!skipActivate2)
		{
			if(_changeToElement == 1)
			{
				enemyInstance.myR.material = MaterialLib.instance.freezeMat;
			}
			else
			{
				enemyInstance.myR.material = MaterialLib.instance.petrifyMat;
			}
			
			enemyInstance.myR.material.mainTexture = _monsterFaceTex;
			enemyInstance.mData.mElement = _changeToElement;
			((tk2dBaseSprite)_enemyInstance.newHPBar.hp_9Sprtie).color = Element.ELEMENTCOLOR[_changeToElement];
		}
	}
	
	/// <summary>
	/// While fully active, each call adds a round to the enemy through AddRoundNonRepeat(false).
	/// Example with turnLeft 2: the first call drops it to 1 and returns false. The second drops it
	/// to 0, calls DeActivate, sets partialDeactivated and returns false. Later calls return true
	/// once the enemy's ready round is 1.
	/// </summary>
	public override bool FunctionCalledEachEnemyRound(EnemyInstance enemyInstance, ref float delayTime)
	{
		turnLeft--;
		
		if(!partialDeactivated)
		{
			enemyInstance.AddRoundNonRepeat(false);
		}
		
		if(partialDeactivated && enemyInstance.mData.mReadyRound == 1)
		{
			return true;
		}
		
		if(turnLeft <= 0)
		{
			DeActivate();
			partialDeactivated = true;
		}

		return false;
	}
	
	public override void DeActivate()
	{
		_enemyInstance.myR.material.shader = ShaderLib.monsterShader;
		_enemyInstance.myR.material.color = Color.white;
		
		if(Puzzle.duringPuzzleRound)
			SkillInstance.endWholeRoundEvent += ActualDeActivate;
		else
			ActualDeActivate();
	}
	
	/// <summary>
	/// Unsubscribes itself first, so a deferred call runs only once; removing a handler that was
	/// never added does nothing for a C# event.
	/// </summary>
	void ActualDeActivate()
	{
		SkillInstance.endWholeRoundEvent -= ActualDeActivate;
		
		_enemyInstance.mData.mElement = _oriElement;
		((tk2dBaseSprite)_enemyInstance.newHPBar.hp_9Sprtie).color = Element.ELEMENTCOLOR[_oriElement];
		SkillInstance.SkillChangeElementEvent(_enemyInstance, _oriElement);
	}

	/// <summary>
	/// The copy carries the current turnLeft, not the starting count.
	/// </summary>
	public override EnemyStatus New()
	{
		return new FreezeEnemyAndChangeElementStatus(turnLeft, _changeToElement, id);
	}
	
	public override void Save(int[] saveArray, ref int saveArrayCounter)
	{
		saveArray[saveArrayCounter++] = 2;
		saveArray[saveArrayCounter++] = turnLeft;
		saveArray[saveArrayCounter++] = _changeToElement;
		saveArray[saveArrayCounter++] = id;
		saveArray[saveArrayCounter++] = _oriElement;
		saveArray[saveArrayCounter++] = partialDeactivated ? 1 : 0;
	}
}
