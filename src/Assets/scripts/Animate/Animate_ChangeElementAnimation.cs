/*
 * Scales an object up and back down to mark an element change, in one of two modes chosen by
 * oldElement. With oldElement set, it grows slowly until ENLARGE_TIME, spawns two short-lived
 * particle effects once INIT_FAKE_TIME passes, then shrinks and destroys itself below 0.3 scale.
 * Otherwise it grows, then shrinks towards scale 1, snaps to exactly 1 and destroys itself there.
 */
using UnityEngine;

public class Animate_ChangeElementAnimation : AnimateEffect {
	public Transform myT;
	public int element;
	public int element2;
	float ENLARGE_TIME = 0.1f;
	float FAKE_SURVIVAL_TIME = 0.15f;
	float INIT_FAKE_TIME = 0.05f;
	bool _isEnlarging = true;
	bool fakeInited = false;
	bool oldElement = false;
	float _timePassed;
	Vector3 _enlargeRate;
	float _stage;
	

	
	void Awake () {
		myT = transform;
		// This rate would add 0.8 to each axis over ENLARGE_TIME. It uses the field's initial 0.1,
		// before any Init changes ENLARGE_TIME, and growth applies only a fifth of it.
		_enlargeRate = new Vector3(0.8f, 0.8f, 0.8f) / ENLARGE_TIME;
	}
	
	public void Init(int element)
	{
		this.element = element;
		myT.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		ENLARGE_TIME = 0.15f;
		INIT_FAKE_TIME = 0.1f;
		FAKE_SURVIVAL_TIME = 0.15f;
		// The negative start extends growth: with ENLARGE_TIME 0.15, the object grows for 0.55
		// seconds from scale 0.2.
		_timePassed = -0.4f;
		oldElement = false;
	}
	
	public void Init(int element, bool oldElement)
	{
		element2 = element;
		this.oldElement = oldElement;
		// With the field defaults of 0.1 and 0.05, this gives 0.15.
		FAKE_SURVIVAL_TIME = ENLARGE_TIME * 2 - INIT_FAKE_TIME;
	}
	void Update()
	{
		_timePassed += Time.deltaTime;
		if(oldElement)
		{
			if(_timePassed > ENLARGE_TIME)
				_isEnlarging = false;
			if(_timePassed > INIT_FAKE_TIME && !fakeInited)
			{
				fakeInited = true;
				// The effects are placed one unit nearer the camera on z and destroyed after 1 and
				// 0.5 seconds.
				GameObject myGO2 = Instantiate(AssetBank.changeElementParticleGO, myT.position - new Vector3(0, 0, 1), Quaternion.identity) as GameObject;
				Destroy(myGO2, 1f);
				GameObject myGO3 = Instantiate(BriviriaParticleBank.instance.ChangeEle_Prefab, myT.position - new Vector3(0, 0, 1), Quaternion.identity) as GameObject;
				Destroy(myGO3, 0.5f);
			}
			if(_isEnlarging)
				myT.localScale += _enlargeRate * Time.deltaTime/5;
			else
			{
				myT.localScale -= _enlargeRate * Time.deltaTime;
				// Shrinking runs at the full rate, five times faster than the growth.
				if(myT.localScale.x < 0.3f)
					Destroy(gameObject);
			}
		}
		else
		{
			if(_timePassed > ENLARGE_TIME)
				_isEnlarging = false;
			if(_timePassed + 0.3f > INIT_FAKE_TIME && !fakeInited)
			{
				fakeInited = true;
			}
			if(_isEnlarging)
				myT.localScale += _enlargeRate * Time.deltaTime/5;
			else
			{
				// Once the scale drops below 1, it is set to exactly 1. The equality check below
				// then succeeds on the same frame and destroys the object.
				if(myT.localScale.x < 1)
					myT.localScale = new Vector3(1f, 1f, 1f);
				else
					myT.localScale -= _enlargeRate * Time.deltaTime/5;
				if(myT.localScale.x == 1)
					Destroy(gameObject);
			}
		}
	}
}
