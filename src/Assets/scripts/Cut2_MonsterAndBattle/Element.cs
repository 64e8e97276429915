/*
 * Element ids exist as both an enum and int constants, with EARTH as another name for GRASS. They
 * index a color table and label keys. The static methods encode matchups: a Fire to Grass to Water
 * to Fire cycle, plus Light and Dark against each other. These are queried as booleans, as the
 * neighbouring element, or as a damage multiplier of 1.5 or 0.5.
 */
using UnityEngine;

public class Element
{
	public enum ID
	{
		NONE = 0,
		WATER = 1,
		FIRE = 2,
		GRASS = 3,
		LIGHT = 4,
		DARK = 5,
		HEART = 6,
	
	}
	
	public const int NONE = 0;
	public const int WATER = 1;
	public const int FIRE = 2;
	public const int GRASS = 3;
	public const int EARTH = GRASS;
	public const int LIGHT = 4;
	public const int DARK = 5;
	public const int HEART = 6;
	
	public static int elementAlsoActAsHeart = -1;
	public static int elementAlsoActAsHeart2 = -1;
	/// <summary>
	/// Indexed by element id 0 to 6; entries given only three values get alpha 1.
	/// </summary>
	public static Color[] ELEMENTCOLOR = {
		new Color(1,1  ,1,1)//NONE,
		,new Color(0.2509804f  ,1,1)//WATER,
		,new Color(1  ,0.2509804f,0.2509804f,1)//FIRE,
		,new Color(0.2509804f  ,1  ,0.24313726f,1)//GRASS,
		,new Color(1  ,1  ,0.2509804f,1)//LIGHT,
		,new Color(1  ,0.2509804f  ,1,1)//DARK,
		,new Color(1  ,0.5764706f  ,0.7490196f)//Heart,
		
	};
	public static string[] ELEMENTNAME = 
	{"NONE","LABEL_86","LABEL_85","LABEL_87","LABEL_88","LABEL_89" };

	//use element is attack element
	public static bool IsOpposite(int comeElement, int welcomeElement)
	{//for passive skill
		// Checked one way only: NONE against WATER, WATER against FIRE, FIRE against NONE, and
		// GRASS and LIGHT against each other. Any other pair is false.
		bool isOpposite = false;
		switch(comeElement)
		{
		case NONE:
			if(welcomeElement == WATER)
			{
				isOpposite = true;
			}
			break;
		case WATER:
			if(welcomeElement == FIRE)
			{
				isOpposite = true;
				
			}
			break;
		case FIRE:
			if(welcomeElement == NONE)
			{
				isOpposite = true;
				
			}
			break;
		case GRASS:
			if(welcomeElement == LIGHT)
			{
				isOpposite = true;
				
			}
			break;
		case LIGHT:
			if(welcomeElement == GRASS)
			{
				isOpposite = true;
				
			}
			break;
		default: break;
		}
		return isOpposite;
	}
	
	/// <summary>
	/// Fire beats Grass, Grass beats Water and Water beats Fire, while Light and Dark each beat the
	/// other.
	/// </summary>
	public static bool IsBetterThan(int attackingElement, int defendingElement)
	{
		//good at
		if(attackingElement == FIRE && defendingElement == GRASS)
		{
			return true;
		}
		else if(attackingElement == GRASS && defendingElement == WATER)
			return true;
		else if(attackingElement == WATER && defendingElement == FIRE)
			return true;
		else if(attackingElement == LIGHT && defendingElement == DARK)
		{
			return true;
		}
		else if(attackingElement == DARK && defendingElement == LIGHT)
			return true;
		return false;
	}
	
	/// <summary>
	/// Reverses the cycle, so Fire is worse against Water. Light and Dark also count as worse
	/// against each other, so both this and IsBetterThan are true for them.
	/// </summary>
	public static bool IsWorseThan(int attackingElement, int defendingElement)
	{
		if(attackingElement == FIRE && defendingElement == WATER)
			return true;
		else if(attackingElement == GRASS && defendingElement == FIRE)
			return true;
		else if(attackingElement == WATER && defendingElement == GRASS)
			return true;
		else if(attackingElement == LIGHT && defendingElement == DARK)
			return true;
		else if(attackingElement == DARK && defendingElement == LIGHT)
			return true;
		return false;
	}
	
	/// <summary>
	/// Returns the element this one beats; for example, WATER gives FIRE. NONE, HEART and unknown
	/// ids give NONE.
	/// </summary>
	public static int GetWorseElement(int element)
	{
		switch(element)
		{
		case WATER: return FIRE;
		case FIRE: return GRASS;
		case GRASS: return WATER;
		case LIGHT: return DARK;
		case DARK: return LIGHT;
		}
		return NONE;
	}
	
	/// <summary>
	/// Returns the element that beats this one; for example, WATER gives GRASS.
	/// </summary>
	public static int GetBetterElement(int element)
	{
		switch(element)
		{
		case WATER: return GRASS;
		case FIRE: return WATER;
		case GRASS: return FIRE;
		case LIGHT: return DARK;
		case DARK: return LIGHT;
		}
		return NONE;
	}
	
	/// <summary>
	/// With 100 damage, Fire on Grass gives 150 and Fire on Water gives 50, while any pair
	/// involving NONE or HEART gives 100. Light and Dark hit each other for 150, because the 1.5x
	/// branches are tested first.
	/// </summary>
	public static float CountElementEffectDamage(float damage, int attackingElement, int defendingElement)
	{
		float realDamage = damage;
		if(attackingElement == FIRE && defendingElement == GRASS)
		{
			return realDamage * 1.5f;
			
		}
		else if(attackingElement == GRASS && defendingElement == WATER)
			
			return realDamage * 1.5f;
		else if(attackingElement == WATER && defendingElement == FIRE)
			
			return realDamage * 1.5f;
		else if(attackingElement == LIGHT && defendingElement == DARK)
			
			return realDamage * 1.5f;
		else if(attackingElement == DARK && defendingElement == LIGHT)
			
			return realDamage * 1.5f;
		else if(attackingElement == FIRE && defendingElement == WATER)
			
			return realDamage / 2;
		else if(attackingElement == GRASS && defendingElement == FIRE)
			
			return realDamage / 2;
		else if(attackingElement == WATER && defendingElement == GRASS)
			
			return realDamage / 2;
		else if(attackingElement == LIGHT && defendingElement == DARK)
			
			return realDamage / 2;
		else if(attackingElement == DARK && defendingElement == LIGHT)
			
			return realDamage /2;
		return realDamage;
	}
}
