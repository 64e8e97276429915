/*
 * Static kinematics helpers for constant acceleration; the icon hop uses them with negative
 * gravity.
 */
using UnityEngine;

public class PhyLib : MonoBehaviour {
	
	
	/// <summary>
	/// Solves distance = initSpeed*t + gravity*t²/2. It returns -1 when there is no real solution;
	/// otherwise isFirst picks the root.
	/// </summary>
	public static float GetFlyingTime(float distance, float gravity, float initSpeed, bool isFirst)
	{
		//return time
		
		float root1, root2, delta;
		
		delta = 2 * initSpeed * 2 * initSpeed - 4 * (gravity) * (-2) * distance;
		
		
		if(delta < 0)
		{
			return -1;
		}
		
		root2 = (-2 * initSpeed - Mathf.Sqrt(delta))/(2 * gravity);
		
		
		root1 = (-2 * initSpeed + Mathf.Sqrt(delta))/(2 * gravity);
		if (isFirst)
		{
			return root1;
		}
		return root2;
	}
	
	public static float GetVelFlyTimeToHeightest(float initSpeed, float gravity)
	{//the time needed for velocity to change from initSpeed to 0.0f
		return (- initSpeed)/(gravity);
	}
	
	public static float GetVelFlyTimeToLowest(float finalSpeed, float gravity)
	{
		return (finalSpeed)/(gravity);
	}
	
	public static float GetSpeedToReachOnTime(float distance, float time)
	{
		return (distance)/(time);
	}
	
	/// <summary>
	/// Launch speed that peaks at the given height; for example, gravity -12 and 0.1 give about
	/// 1.549.
	/// </summary>
	public static float GetSpeedToReachAimHeight(float gravity, float distance)
	{
		return Mathf.Sqrt( Mathf.Abs( 2 * gravity * distance));
	}

}
