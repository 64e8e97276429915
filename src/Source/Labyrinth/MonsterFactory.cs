using UnityEngine;

public class MonsterFactory
{ 
	/// <summary>
	///  int  id,int  element,int  maxHp,int  attack,int  defence,int  maxLevel,int  size)
	/// </summary>
	/// <param name="id"></param> id means monster's number like 2004566688 is DM.MONSTER.level.id
	/// <returns></returns>
	public static MonsterData BornEnemy(int id)
	{
		int element = AimElement(id);
		int medicine = AimHP(id);
		int attack = AimAttack(id);
		int defence = AimDefence(id);
		int maxLevel = AimMaxLevel(id);
		int size = AimSize(id);
		return new MonsterData(id, element, medicine, attack, defence, maxLevel, size, 1, 1);
	}

	private static int AimElement(int id)
	{
		int value =0;
		
		
		return value;
	}

	private static int AimHP(int id)
	{
		int value = 10600;
		
		
		return value;
		
	}

	private static int AimAttack(int id)
	{
		int value = 123;
		
		
		return value;
		
	}

	private static int AimDefence(int id)
	{
		int value = 1;
		
		
		return value;
		
	}

	private static int AimMaxLevel(int id)
	{
		int value = 1;
		
		
		return value;
		
	}

	private static int AimSize(int id)
	{
		int value = 1;
		
		
		return value;
		
	}

	public Texture2D GetMonsterFace(int index)
	{
		Texture2D aimMonsterTex = null; //the monster's sprite picture

		switch (index)
		{
			case 1:
				
				break;
			case 2:
				
				break;
			case 3:
				
				break;
			case 4:
				
				break;
			default:
				break;
		}

		return aimMonsterTex;
	}

	public Texture2D GetMonsterFullPic(int index)
	{

		Texture2D aimMonsterTex = null; //This is the Boss monster's full body picture


		switch (index)
		{
			case 0:
			
				break;
			case 1:
			
				break;
			case 2:
			
				break;
			case 3:
			
				break;
			case 4:
			
				break;
			default:
				break;
		}

		return aimMonsterTex;

	}
}
