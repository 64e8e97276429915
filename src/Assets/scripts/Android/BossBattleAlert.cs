/*
 * Shows a boss alert. The background fades in and the two banner textures scroll in opposite
 * directions every frame. After 2.5 seconds all three fade out, and the background's fade-end
 * callback destroys the whole alert object.
 */
using UnityEngine;
using System.Collections;

public class BossBattleAlert : MonoBehaviour 
{
	
	public Renderer			upperBanner_R,
							lowerBanner_R;
	public GameObject		backGround_GO;
	public float			bannerTex_Vel;
	public Vector3			bannerTex_Sca	=	new Vector3(10f,1f,1f);
	
	
	float					upperBannerTex_Pos,
							lowerBannerTex_Pos;
	void Start () 
	{
		float[]				values			=	new float[]{0,0.3f};
		backGround_GO.AddComponent<Animate_Alpha>().init(values, 0.5f, CurveMode.linear, 2.5f, AniEndAction.destroyScript);
		
		UpdateBanner();
		StartCoroutine(WaitForDie(2.5f));
	}
	
	
	void Update()
	{
		UpdateBanner();
	}
	
	
	
	IEnumerator WaitForDie(float time)
	{
		yield return new WaitForSeconds(time);
		
		CloseMySelf();
	}
	
	
	void UpdateBanner()
	{
		// The offset change scales with frame time; for example, a velocity of 2 at 0.02 s adds
		// 0.04 to the upper offset and subtracts 0.04 from the lower one.
		float 	modifier =	bannerTex_Vel * Time.deltaTime;
				
		upperBannerTex_Pos += modifier;
		lowerBannerTex_Pos -= modifier;
		
		upperBanner_R.material.SetMatrix("_theMatrix", MathLib.GetSTMatrix(bannerTex_Sca, new Vector3(upperBannerTex_Pos,0,0)));
		lowerBanner_R.material.SetMatrix("_theMatrix", MathLib.GetSTMatrix(bannerTex_Sca, new Vector3(lowerBannerTex_Pos,0,0)));
	}
	
	
	//This is used to close the alert when the alert is old enought
	void CloseMySelf()
	{
		// The background alpha is set to 0.3 first, so its fade-out starts from a known value.
		Color bgcolor	=	backGround_GO.renderer.material.color;
		bgcolor.a		=	0.3f;
		backGround_GO.renderer.material.color = bgcolor;
		
		 ((Component)(upperBanner_R)).gameObject.AddComponent<AnimateOnce_Alpha>().init(0, 0.5f, AniEndAction.destroyScript);
		((Component)(lowerBanner_R)).gameObject.AddComponent<AnimateOnce_Alpha>().init(0, 0.5f, AniEndAction.destroyScript);
		backGround_GO.AddComponent<AnimateOnce_Alpha>().init (0, 0.5f, AniEndAction.destroyScript,EndAlert);
	}
	
	void EndAlert(Transform t)
	{
		Destroy(gameObject);
	}
	
}
