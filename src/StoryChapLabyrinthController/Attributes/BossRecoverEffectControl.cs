using System.Collections;
using UnityEngine;

//The recover effect on the boss's HP bar (prefab BossRecoverEffect): it gathers in the colour of the eaten element
//(ResetEffect) and flies to the boss (ParticleMove).
public class BossRecoverEffectControl : MonoBehaviour
{
	public ParticleSystem[] particles;
	
	Transform myT;
	Vector3 oriPos;
	
	void Awake()
	{
		myT = transform;
		oriPos = myT.position;
	}
	
	//back at the bar, in the element's colour, particles as large as size
	public void ResetEffect(int element, float size)
	{
		StopAllCoroutines();
		myT.position = new Vector3(oriPos.x, oriPos.y, myT.position.z);
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].startColor = Element.ELEMENTCOLOR[element];
			particles[i].startSize = size;
			particles[i].Play();
		}
	}
	
	//after delay, flies to targetPos in overHowMuchTime, emitting emissionRate particles a second, then stops
	public void ParticleMove(Vector3 targetPos, float delay, float overHowMuchTime, float emissionRate)
	{
		StartCoroutine(Move(new Vector3(targetPos.x, targetPos.y, myT.position.z), delay, overHowMuchTime, emissionRate));
	}
	
	IEnumerator Move(Vector3 targetPos, float delay, float overHowMuchTime, float emissionRate)
	{
		yield return new WaitForSeconds(delay);
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].emissionRate = emissionRate;
		}
		Vector3 startPos = myT.position;
		for (float timePassed = 0; timePassed < overHowMuchTime; timePassed += Time.deltaTime)
		{
			myT.position = Vector3.Lerp(startPos, targetPos, timePassed / overHowMuchTime);
			yield return null;
		}
		myT.position = targetPos;
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].Stop();
		}
	}
	
	public void RemoveEffect()
	{
		Destroy(gameObject);
	}
}
