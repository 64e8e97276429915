/*
 * Holds battle data. EnemyData copies an enemy definition into mutable battle state, counts down
 * its attack rounds, and computes its texture rectangle and screen positions. PlayerData wraps
 * each of the user's current team cards, plus an optional helper, in PlayerMonsterData and totals
 * their HP and recovery into static fields. MonsterData is a read-only stat record, and the static
 * status and instance lookups scan arrays and lists held by Labyrinth.
 */
using UnityEngine;
using System;
using System.Linq;

/*--------------------GameData---------------------*/




public class EnemyData
{
	/// <summary>
	/// This is the size per portion unit; width, height and the GetEnemyXPosS layout multiply enemy
	/// size portions by it.
	/// </summary>
	public const float ONE_PORTION_SIZE	=	0.1171875f;
	
	public Enemy mData;
	public EnemyInstance mExists;
	
	public int 		monsterIndex,
					mLevel,
					mElement,
					mTotalReadyRound,
					mReadyRound,
					mExp 		= 10,
					lootType;
					
	public float	mMaxHP,
					mCurrentHP,
					mAttack,
					mDefence;
					
	public Card 	mItem;
	public int		mMoney,
					mTreasureMoney;
					
	public float 	width		=	0.35f,
					height		=	0.35f,
					widthPortion,
					heightPortion;
	
	public bool		haveEvolution;
	public EnemyAttribute 	enemyAttribute;
	

	public EnemyData (int index)
	{
		return;
	}
	
	public EnemyData (int index, Enemy theEnemy, EnemyInstance theExists)
	{
		monsterIndex=index;
		mData 			= 	theEnemy;
		mExists 		= 	theExists;
		mCurrentHP 		= 	mMaxHP 				= 	theEnemy.HP;
		mLevel 			= 	theEnemy.level;
		mElement 		= 	theEnemy.attribute;
		mAttack 		= 	theEnemy.attack;
		mDefence 		= 	theEnemy.defense;
		mTotalReadyRound= 	theEnemy.attackDuration;
		// Random.Range with ints excludes its upper bound, so the first attack comes after
		// ceil(d/2) to d+1 rounds; for d = 3 that is 2, 3 or 4.
		mReadyRound		=	UnityEngine.Random.Range((int)Mathf.Ceil(((float)theEnemy.attackDuration)/2), theEnemy.attackDuration+2);
		// This overrides the field default of 10; only the one-argument constructor keeps 10.
		mExp			= 	0;
		mMoney 			= 	theEnemy.killCoin;
		
		if(theEnemy.lootItem != null)
		{
			lootType	=	(int)theEnemy.lootItem.type;
			mItem		=	theEnemy.lootItem.card;
			mTreasureMoney += theEnemy.lootItem.amount;
		}
		
		widthPortion = theEnemy.width;
		heightPortion = theEnemy.height;
		
		if(theEnemy.child != null)
		{
			haveEvolution =	true;
		}
							
		width		=	ONE_PORTION_SIZE * widthPortion;
		height		=	ONE_PORTION_SIZE * heightPortion;
	}
	
	
	/// <summary>
	/// This adds to mTreasureMoney rather than replacing it, so amounts from the constructor's loot
	/// and from earlier calls accumulate; a null loot changes nothing.
	/// </summary>
	public void CalculateLoot(Loot lootItem)
	{
		if(lootItem != null)
		{
			lootType	=	(int)lootItem.type;
			mItem		=	lootItem.card;
			mTreasureMoney += lootItem.amount;
		}
	}
	
	

	
	/// <summary>
	/// Counts down one round per call for living enemies. On reaching zero the display shows 0,
	/// then the counter is refilled before Attack runs; from 3, successive calls show 2, then 1,
	/// then 0 with an attack and a reset to 3.
	/// </summary>
	public void UpdateRound()
	{
		if(!mExists.isDead)
		{
			mReadyRound--;

			if(mReadyRound<=0)
			{			
				mReadyRound	= 0;
				mExists.UpdateRoundDisplay();
				
				mReadyRound = mTotalReadyRound;
				
				mExists.Attack();
			}
			else
			{
				mExists.UpdateRoundDisplay();
			}
		}
	}
	


	
	
	public float GetHPRatio()
	{
		// Non-positive HP gives 0, so the ratio never goes negative.
		if(mCurrentHP <= 0)
			return 0;
			
		else return (float)mCurrentHP/mMaxHP;
	}
	
	public Float4 GetUVGamePlay(Texture tex)
	{
		float _uWid 	= 	tex.width;
		float _vWid 	= 	tex.height;
	
		// The width fraction is widthPortion·85 over the texture width, centred by starting at 0.5
		// minus half of it; portion 2 on a 512-pixel texture gives about 0.332, starting at about
		// 0.334. The height fraction is computed the same way, from offset 0.
		return new Float4(0.5f - (widthPortion * 85/_uWid)/2, 0, widthPortion * 85/_uWid, heightPortion * 85/_vWid);
	}
	
	/// <summary>
	/// Computes the same rectangle as GetUVGamePlay, with the portions passed in by the caller.
	/// </summary>
	public static Float4 GetUV(Texture tex, float widthPortion, float heightPortion)
	{
		float _uWid 	= 	tex.width;
		float _vWid 	= 	tex.height;
	
		return new Float4(0.5f - (widthPortion * 85/_uWid)/2, 0, widthPortion * 85/_uWid, heightPortion * 85/_vWid);
	}
	
	
	
	//BattlDisplay****************
	public static float[] GetEnemyXPosS()
	{
		// Returns each enemy's left edge, with the enemies packed side by side and centred as a
		// group. The first pass sums the widths; the second starts at 0.5 minus half that sum and
		// adds each width after placing an enemy. Portions 2 and 4 give edges at 0.1484375 and
		// 0.3828125, times GUILibObject.width.
		float[] _position			=	new float[Game.runtimeData.currentWave.enemies.Count];
		float _totalWidthForCalculatingStarPoint = 0;
		float _totalWidth				=	0;
		
		
		for(int i=0;i<_position.Length;i++)
			_totalWidthForCalculatingStarPoint += Game.runtimeData.currentWave.enemies[i].width * ONE_PORTION_SIZE;
		
		for(int i=0;i<_position.Length;i++)
		{
			_position[i]			= (0.5f - _totalWidthForCalculatingStarPoint/2 + _totalWidth) * GUILibObject.width;
			_totalWidth				+= Game.runtimeData.currentWave.enemies[i].width * ONE_PORTION_SIZE;
		}
		
		return _position;
	}
	
	
}

public class MonsterData
{	
	private int 		mID,
						mElement,
						mHP,
						mAttack, 
						mDefence, 
						mLv,
						maxLv, 
						mSize,
						mActiveSkill,
						mPassiveSkill,
						mRegen;
	
	private string   	mName;
	private Texture2D 	mFace;

	
	/// <summary>
	/// The level starts at 1; this overload leaves regen at 0 and the name null.
	/// </summary>
	public MonsterData(int id, int element, int HP, int attack, int defence, int maxLevel, int size, int ACID, int PSID)
	{
		mID				=	id;
		mElement 		= 	element;
		mHP				=	HP;
		mAttack 		= 	attack;
		mDefence 		= 	defence;
		mLv				=	1;
		maxLv			=	maxLevel;
		mSize			=	size;
		mActiveSkill	=	ACID;
		mPassiveSkill	=	PSID;
	}

	public MonsterData(int id, int element, int HP, int attack, int defence, int maxLevel, int size, int ACID, int PSID, int regen, string in_Name)
	{
		mID				=	id;
		mElement 		= 	element;
		mHP				=	HP;
		mAttack 		= 	attack;
		mDefence 		= 	defence;
		mLv				=	1;
		maxLv			=	maxLevel;
		mSize			=	size;
		mActiveSkill	=	ACID;
		mPassiveSkill	=	PSID;
		mRegen			=	regen;
		mName			=	in_Name;
	}
	
	/// <summary>
	/// Copies every stat through the getters but resets the level to 1 instead of copying it.
	/// </summary>
	public MonsterData(MonsterData md)
	{
		mID				=	md.GetID();
		mElement 		= 	md.GetElement();
		mHP				=	md.GetHP();
		mAttack 		= 	md.GetAttack();
		mDefence 		= 	md.GetDefence();
		mLv				=	1;
		maxLv			=	md.GetMaxLevel();
		mSize			=	md.GetSize();
		mActiveSkill	=	md.GetActiveSkill();
		mPassiveSkill	=	md.GetPassiveSkill();
		mRegen			=	md.GetRegen();
		mName			=	md.GetName();
	}
	
	public int GetElement()
	{
		return mElement;
	}
	
	public int GetHP()
	{
		return mHP;
	}
	
	public int GetAttack()
	{
		return mAttack;
	}
	
	public int GetDefence()
	{
		return mDefence;
	}
	
	public int GetLevel()
	{
		return mLv;
	}
	
	public int GetMaxLevel()
	{
		return maxLv;
	}
	
	public int GetActiveSkill()
	{
		return mActiveSkill;
	}
	
	public int GetPassiveSkill()
	{
		return mPassiveSkill;
	}
	
	//***
	public int GetID()
	{
		return mID;
	}
	
	public int GetSize()
	{
		return mSize;
	}
	
	public string GetName()
	{
		return mName;
	}
	
	public int GetRegen()
	{
		return mRegen;
	}
	
}






public class PlayerData
{
	public static PartySkill[] partySkills;
	GamePlay	gamePlay;
	
	
	public User _mUser;
	Card	_mHelperCard;
	
	public PlayerMonsterData[] mTeamMember;
	public PlayerMonsterData mTeamHelper;
	
	/// <summary>
	/// These are static, so each new PlayerData overwrites the totals for every reader.
	/// </summary>
	public static float mMaxHP, mCurrentHP, mHeal;
	
	
	//***
	public PlayerData(User theUser, Card helperCard)
	{
		gamePlay				=	GamePlay.getInstance();
		
		_mUser = theUser;
		_mHelperCard = helperCard;
		ReadyTeam();
		
		// This runs after ReadyTeam because both totals read mTeamMember and mTeamHelper.
		mMaxHP			=	mCurrentHP		=	CountPlayerHP();
		mHeal			=	CountHeal();
	}
	
	/// <summary>
	/// Indexed directly by element value, so elements must lie in 0..5; ReadyTeam clears only slots
	/// 1..5.
	/// </summary>
	public static bool[] HaveElementMonsters = new bool[6];
	public void ReadyTeam()
	{
		mTeamMember				=	new PlayerMonsterData[5];
		Card[] userMonsters 	=	Game.runtimeData.user.currentTeam.cards.Values.ToArray();
		
		for(int i=1; i<6; i++)
		{
			HaveElementMonsters[i]	=	false;
		}
		
		// The loop bound is the runtime user's card count, the null check uses _mUser's card at
		// key i, and the card is the i-th of the runtime user's values. The team must hold at most
		// five cards to fit mTeamMember.
		for(int i=0; i<Game.runtimeData.user.currentTeam.cards.Values.Count; i++)
		{
			if(_mUser.currentTeam.cards[i] != null)
			{
				mTeamMember[i] 	= 	new PlayerMonsterData(i, userMonsters[i]);
				HaveElementMonsters[mTeamMember[i].mElement]	=	true;
			}
			else
				mTeamMember[i]	=	null;
		}
		
		if(_mHelperCard != null)
		{
			// The helper takes index 5, after the five team slots.
			mTeamHelper 			= 	new PlayerMonsterData (5, _mHelperCard);
			HaveElementMonsters[mTeamHelper.mElement]	=	true;
		}
		else
			mTeamHelper				=	null;
		
	}
	
	
	public PlayerMonsterData GetTeamMember(int index)
	{
		return mTeamMember[index];
	}
	
	public PlayerMonsterData GetTeamHelper()
	{
		return mTeamHelper;
	}
	
	
	//******
	public float CountPlayerHP()
	{
		// Sums the HP of filled slots and the helper; members with 100, 200 and 300 plus a helper
		// with 150 give 750.
		float _hp 			=	0;
		for(int i=0;i<5;i++)
		{
			if(mTeamMember[i] != null)
				_hp += mTeamMember[i].mHP;
		}
		
		if(mTeamHelper != null)
			_hp += mTeamHelper.mHP;

		return _hp;
	}
	
	public float CountHeal()
	{
		float _heal			=	0;
		for(int i=0;i<5;i++)
		{
			if(mTeamMember[i] != null)
				_heal			+=	mTeamMember[i].mRecover;
		}
		
		if(mTeamHelper != null)
			_heal 			+= 	mTeamHelper.mRecover;
			
		return _heal;
	}



//*******
	//status functions
	public static bool HaveStatus(int id)
	{
		// A linear scan that looks only at the first statusCounter entries.
		for(int i=0; i<Labyrinth.statusCounter; i++)
		{
			if(Labyrinth.status[i].id == id)
				return true;
		}
		
		return false;
	}
	
	public static bool HaveBadStatus(int id)
	{
		for(int i=0; i<Labyrinth.statusBadCounter; i++)
		{
			if(Labyrinth.statusBad[i].id == id)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns the first bad status with the given id, or null when none matches.
	/// </summary>
	public static PlayerStatus GetBadStatus(int id)
	{
		for(int i=0; i<Labyrinth.statusBadCounter; i++)
		{
			if(Labyrinth.statusBad[i].id == id)
				return Labyrinth.statusBad[i];
		}
		
		return null;
	}
	
	
	/// <summary>
	/// Returns the first instance whose data index equals index, or null otherwise.
	/// </summary>
	public static PlayerMonsterInstance GetPlayerMonsterInstance(int index)
	{
		for(int i=0; i<Labyrinth.LevelPlayerMonster.Count; i++)
		{
			if(Labyrinth.LevelPlayerMonster[i].mData.index == index)
				return Labyrinth.LevelPlayerMonster[i];
		}
		
		return null;
	}
	
}





//Monster in you team
public class PlayerMonsterData
{
	//INSTANCE DATA
	public Card				mData;
	public PlayerMonsterInstance	mExists;
	
	public int 	race,	
				index,	
				virtualPS			=	-1,
				virtualAS			=	-1;
	
	public string mName;
	public int	id, mElement;
	public float mHP,
				 mAttack,
				 mOriAttack,
				 mRecover;
	
	public NormalSkill		mActiveSkill;
	public LeaderSkill		mPassiveSkill;
	
	public int 				totalActiveSkillRound,
							currentActiveSkillRound;
	public bool 			skillState;
	
	public float 			mAimPower, mCurrentPower;
	
	
	
	
	public PlayerMonsterData(int index, Card theCard)
	{
		this.index			=	index;
		
		mData 				= 	theCard;
		
		mName 				= 	theCard.name;
		id 					= 	theCard.monsterId;
		mHP 				= 	theCard.HP;
		// Both start at the card's attack, so mOriAttack keeps the starting value alongside
		// mAttack.
		mOriAttack 			= 	mAttack 			= 	mData.attack;
		mRecover 			= 	mData.recover;
		mActiveSkill 		= 	mData.normalSkill;
		mPassiveSkill 		= 	mData.leaderSkill;
		mElement 			= 	theCard.attribute;
	
		// This reads normalSkill.cooldown, so the card must have a normal skill; the current count
		// starts equal to the total.
		currentActiveSkillRound = totalActiveSkillRound = mData.normalSkill.cooldown;
		race = theCard.type;
		
	}
}



public class SkillLib: MonoBehaviour
{
	public static int GetSkillTotalRound(int sID)
	{
		// Only skill 1 has a round count (3); any other id returns -1.
		int value = -1;
		
		switch(sID)
		{
			case 1:
				value = 3;
				break;
		}
		
		return value;
	}
	
	public static void TakeActiveSkillAction(int sID)
	{
		switch(sID)
		{			
		}
	}
	
	public static void TakeLeaderSkillAction(int sID)
	{
		switch(sID)
		{			
		}
	}
	
}
