/*
 * Abstract base for scroll menu rows. Create instantiates the shared option prefab far from view
 * (9999 on each axis) and can parent it at local origin. Subclasses override Init to fill the row
 * from data. WalkIn and WalkOut tween local x between startPositionX and targetPositionX, and a
 * one-shot setup action can be stored now and run later.
 */
using UnityEngine;

public abstract class ScrollMenuOption : Button
{
	public object data;
	public float startPositionX;
	public float targetPositionX;
	public GameObject myTextureGameObject;
	public object myData;
	System.Action _setupAction = null;
	
	protected ScrollMenuOption(){}
	
	public static ScrollMenuOption Create()
	{
		// GetComponent returns whichever ScrollMenuOption subclass the prefab carries.
		ScrollMenuOption scrollMenuOption = ((GameObject)GameObject.Instantiate(Core.globalPrefab.ScrollMenuOptionWithIcon,new Vector3(9999,9999,9999),Quaternion.identity)).GetComponent<ScrollMenuOption>();
		return scrollMenuOption ;
	}
	
	public static ScrollMenuOption Create(Transform parentTransform)
	{	
		ScrollMenuOption scrollMenuOption = Create();
		scrollMenuOption.transform.parent = parentTransform;
		scrollMenuOption.transform.localPosition = Vector3.zero;
		return scrollMenuOption;
	}
	
	/// <summary>
	/// Stores into myData, not the data field; subclasses get this by calling base.Init.
	/// </summary>
	public virtual void Init(object data)
	{
		myData = data;
	}
	
	public virtual void Clicked()
	{
	}
	
	/// <summary>
	/// Snaps to the in position first so the tween always starts there; it returns 0.3 whatever
	/// time is passed.
	/// </summary>
	public float WalkOut (float delay, float time=0.3f)
	{
		iTween.Stop(this.gameObject);
		transform.localPosition = new Vector3(targetPositionX,transform.localPosition.y,transform.localPosition.z);
		iTween.MoveTo(this.gameObject, iTween.Hash("x", startPositionX, "islocal", true, "time", time, "easetype", iTween.EaseType.easeInCubic,"delay", delay));
		return 0.3f;
	}
	
	public void ForceOut()
	{
		iTween.Stop(this.gameObject);
		transform.localPosition = new Vector3(startPositionX,transform.localPosition.y,transform.localPosition.z);
	}
	
	/// <summary>
	/// Snaps to the out position first, then eases to targetPositionX after delay.
	/// </summary>
	public float WalkIn (float delay, float time=0.3f)
	{
		iTween.Stop(this.gameObject);
		transform.localPosition = new Vector3(startPositionX,transform.localPosition.y,transform.localPosition.z);
		iTween.MoveTo(this.gameObject, iTween.Hash("x", targetPositionX, "islocal", true, "time", time, "easetype", iTween.EaseType.easeOutCubic,"delay", delay));
		return 0.3f;
	}
	
	public void ForceIn()
	{
		iTween.Stop(this.gameObject);
		transform.localPosition = new Vector3(targetPositionX,transform.localPosition.y,transform.localPosition.z);
	}
	
	public void SetupAction(System.Action action)
	{
		_setupAction = action;
	}
	
	/// <summary>
	/// The action runs at most once: it is cleared afterward, so another RunSetup does nothing
	/// until SetupAction is called again.
	/// </summary>
	public void RunSetup()
	{
		if(_setupAction!=null) _setupAction();
		SetupAction(null);
	}
		
}
