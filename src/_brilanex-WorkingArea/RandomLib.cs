/*
 * Adds streak control to Unity's Random: the float version alternates between the upper and lower
 * halves of the range on each call, and the bool version inverts a draw that matches the previous
 * two raw draws.
 */
using UnityEngine;

public class RandomLib
{
	private static bool _switch;
	static bool lastValue, last2Value = true;
	
	public static float Rand(float min, float max)
	{	
		_switch = !_switch;
		if (_switch)
		{
			return Random.Range(max-(max-min)/2, max);// 1 1.5 = 0.5
			
		}
		else
		{
			return Random.Range(min, max-(max-min)/2);//0 0.5
			
		}
	}
	
	public static bool Rand()
	{	
		bool currentValue = Random.Range(0, 2) == 0;		
		if (currentValue == lastValue && currentValue == last2Value)
		{
			last2Value = lastValue;
			lastValue = currentValue;
			return !currentValue;
		}
		else
		{
			last2Value = lastValue;
			lastValue = currentValue;
			return currentValue;			
		}
		
	}
}
