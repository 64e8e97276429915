/*
 * Publishes the component as the static instance in Awake, then initializes ActiveSkill and Status
 * in Start.
 */
using UnityEngine;

public class ActiveSkillControl : MonoBehaviour
{ 

	public static ActiveSkillControl instance;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		ActiveSkill.InitActiveSkill ();

		Status.Init ();
	}
}
