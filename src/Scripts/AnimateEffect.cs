/*
 * Base for the timed animation components. A subclass can schedule its finish through the
 * endBehavior coroutine, which calls end; end runs endBehaviour, which applies aniEndAction to the
 * object, the script or the renderer and then calls functionCalledWhenFinish with the transform.
 * pause and unPause only toggle enabled.
 */
using System.Collections;
using UnityEngine;

public abstract class AnimateEffect : JO
{
	public AniEndAction aniEndAction = AniEndAction.doNothing;
	public VoidDelegateT functionCalledWhenFinish;
	
	protected static tk2dTextMesh tmpTKText;
	
	public virtual void pause()
	{
		enabled = false;
	}
	
	public virtual void unPause()
	{
		enabled = true;
	}
	
	public virtual void end()
	{
		endBehaviour();
	}
	
	protected IEnumerator endBehavior(float timeUntilDestroy)
	{
		yield return new WaitForSeconds(timeUntilDestroy);
		end();
	}
	
	public void endBehaviour()
	{
		switch (aniEndAction)
		{
		case AniEndAction.destroyGO:
			Destroy(gameObject);
			break;
		case AniEndAction.destroyScript:
			Destroy(this);
			break;
		case AniEndAction.disableGO:
			gameObject.SetActive(false);
			break;
		case AniEndAction.disableScript:
			enabled = false;
			break;
		case AniEndAction.disableR:
			renderer.enabled = false;
			break;
		}
		
		// The callback runs after the end action; Unity delays Destroy until the end of the frame,
		// so the transform is still usable here.
		if (functionCalledWhenFinish != null)
			functionCalledWhenFinish(transform);
	}
}
