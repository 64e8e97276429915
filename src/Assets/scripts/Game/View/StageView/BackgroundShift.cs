/*
 * Slides the object horizontally with device tilt. Each LateUpdate low-pass filters
 * Input.acceleration, maps the filtered x into -1..1 by dividing by ACCELRATECLAMP, and scales the
 * result by the available width; inverse flips the direction.
 */
using UnityEngine;

public class BackgroundShift : MonoBehaviour {

	private float SCENE_WIDTH = 640; 
	private float ACCELRATECLAMP = 0.2f;
	private float avalibleWidth;
	public float imageLenght;
	private float AccelerometerUpdateInterval = 1.0f / 60.0f;
	private float LowPassKernelWidthInSeconds = 1.0f;
	private float relativePercent;
	private float LowPassFilterFactor;
	public bool inverse;
	Vector3 lowPassValue = Vector3.zero;
	// Use this for initialization
	void Start () {
		AccelerometerUpdateInterval = Time.fixedDeltaTime;
		// Half of the overhang between image and scene; for example, imageLenght 800 gives
		// |640−800|/2 = 80, so x ranges from −80 to 80.
		avalibleWidth = Mathf.Abs(this.SCENE_WIDTH - imageLenght) / 2;
		// With a fixedDeltaTime of 0.02 and a 1 s kernel the factor is 0.02, so each frame moves
		// the filtered value 2% toward the raw reading.
		this.LowPassFilterFactor = this.AccelerometerUpdateInterval / this.LowPassKernelWidthInSeconds;
		
		lowPassValue = Input.acceleration;
	}
	// Update is called once per frame
	void LateUpdate () 
	{ 
		// For example, a filtered x of 0.1 gives −0.5 when not inverse, which is x = −40 for an 80
		// available width.
		this.relativePercent = (inverse ? 1 : -1)* this.LowPassFilterAccelerometer().x / ACCELRATECLAMP;
		this.relativePercent = Mathf.Clamp(this.relativePercent, -1, 1);
		this.gameObject.transform.localPosition = new Vector3(
			avalibleWidth * this.relativePercent,
			this.gameObject.transform.localPosition.y,
			this.gameObject.transform.localPosition.z);
	}
	
	public void forceUpdate()
	{
		float relativePercent = (inverse ? 1 : -1)* Input.acceleration.x / ACCELRATECLAMP;
		relativePercent = Mathf.Clamp(relativePercent, -1, 1);
		relativePercent = 0.8f;
			this.gameObject.transform.localPosition = new Vector3(
			avalibleWidth * relativePercent,
			this.gameObject.transform.localPosition.y,
			this.gameObject.transform.localPosition.z);
		Watchdog.Log(relativePercent + " " +(avalibleWidth * relativePercent));
		// Resets the filter to the current raw reading so smoothing restarts from here.
		lowPassValue = Input.acceleration;
	}
	
	private Vector3 LowPassFilterAccelerometer()
	{
		lowPassValue.x = Mathf.Lerp(lowPassValue.x, Input.acceleration.x, LowPassFilterFactor);
		lowPassValue.y = Mathf.Lerp(lowPassValue.y, Input.acceleration.y, LowPassFilterFactor);
		lowPassValue.z = Mathf.Lerp(lowPassValue.z, Input.acceleration.z, LowPassFilterFactor);
		return lowPassValue;
	}
	
	public void OnEnable()
	{
		// Enabling the object immediately sets its position and resets the filter.
		this.forceUpdate();
	}
}
