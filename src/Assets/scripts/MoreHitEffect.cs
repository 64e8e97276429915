/*
 * On its first Update, starts attacktime + 1 coroutines. Each waits waittime, then spawns a copy
 * of cureplacer_GO at this transform, parented to it. All share the same wait, so with attacktime
 * 1 two copies appear together.
 */
using UnityEngine;
using System.Collections;

public class MoreHitEffect : MonoBehaviour
{
	public GameObject cureplacer_GO;
	public float waittime = 0.5f;
	public int attacktime = 1;
	
	public Transform Effect_T;
	private bool _finish;
	
	private void Start()
	{
		Effect_T = transform;
	}
	
	private void Update()
	{
		if(!_finish)
		{
			
			for(int i =0; i <= attacktime;++i )
			{
				StartCoroutine(_AttackHit());
				if(i == attacktime)
				{
					_finish = true;
				}
			}
			
		}
	}
	
	private IEnumerator _AttackHit()
	{
		yield return new WaitForSeconds(waittime);
		GameObject effect_GO = Instantiate(cureplacer_GO,
				Effect_T.position , 
				Quaternion.Euler(
				Effect_T.eulerAngles.x, 
				Effect_T.eulerAngles.y, 
				Effect_T.eulerAngles.z)) as GameObject;
		effect_GO.transform.parent = Effect_T;
	}
}
