/*
 * Shows food cards merging into an evolving monster. GetFoodData picks which of five slots show
 * for a food count, and Setfood_GORender copies icon meshes and textures into the shown slots in
 * order. Public flags make Update play star effects on shown slots, hide those slots, or leave for
 * the inventory view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class EvoluteEffect : MonoBehaviour
{
	public GameObject[] food_GO;
	public GameObject[] icon_GO;
	public GameObject monster_GO;
	public GameObject evoulteVP_GO;
	public Renderer light_R;
	public ParticleSystem[] starEffect_PS;
	public ParticleSystem cardStarEffect_PS;
	public int food_GOCount;
	public bool[] food_GORend;
	public bool playEffect = false;
	public bool closeRender = false;
	public bool cardStarEffect = false;
	public bool destroyVP = false;
	
	private void Start()
	{
		// Five falls to the default case, so every slot shows.
		GetFoodData(5);
	}

	private void Update()
	{
		if(playEffect)
			PlayEffect();
		else if(closeRender)
			CloseRenderAndShowCard();
		
		if(closeRender)
		{
			CloseRenderAndShowCard();
		}
		else if(cardStarEffect)
		{
		}
		
		foreach (Touch touch in Input.touches)
		{
			if(touch.phase == TouchPhase.Began)
			{
				StartCoroutine(_ChangeTheView());
			}
		}
		
		// destroyVP isn't cleared here, so the view switch repeats each frame while it stays true.
		if(destroyVP)
		{
			evoulteVP_GO.gameObject.SetActiveRecursively(false);
			ViewController.SwitchView(ViewIndex.INVENTORY_TAB_LIST);
		}
	}
	
	public void GetFoodData(int count)
	{
		food_GOCount = count;
		// Count 1 shows slot 0; 2 shows slots 1 and 4; 3 shows 0, 1 and 4; 4 shows 1 to 4;
		// anything else shows all. food_GORend needs at least five entries.
		switch(food_GOCount)
		{
		case(1):
			food_GORend[0] = true;
			food_GORend[1] = false;
			food_GORend[2] = false;
			food_GORend[3] = false;
			food_GORend[4] = false;
			break;
		case(2):
			food_GORend[0] = false;
			food_GORend[1] = true;
			food_GORend[2] = false;
			food_GORend[3] = false;
			food_GORend[4] = true;
			break;
		case(3):
			food_GORend[0] = true;
			food_GORend[1] = true;
			food_GORend[2] = false;
			food_GORend[3] = false;
			food_GORend[4] = true;
			break;
		case(4):
			food_GORend[0] = false;
			food_GORend[1] = true;
			food_GORend[2] = true;
			food_GORend[3] = true;
			food_GORend[4] = true;
			break;
		default:
			for(int i = 0;i < food_GORend.Length;++i)
				food_GORend[i] = true;
			break;
		}
	}
	
	public void Setfood_GORender()
	{	
		int iconIndex = 0;
		
		for(int i = 0;i < food_GO.Length;++i)
		{
			food_GO[i].renderer.enabled = food_GORend[i];
			if(food_GORend[i])
			{
				// Icons are used in order across the shown slots: for count 2, slot 1 takes icon 0
				// and slot 4 takes icon 1.
				food_GO[i].gameObject.GetComponent<MeshFilter>().mesh.uv = icon_GO[iconIndex].gameObject.GetComponent<MeshFilter>().mesh.uv; 
				food_GO[i].renderer.material.mainTexture = icon_GO[iconIndex].renderer.material.mainTexture;
				++iconIndex;
			}
		}
	}
	
	public void PlayEffect()
	{
		// starEffect_PS, food_GORend and food_GO are indexed in parallel, so their slots must line
		// up.
		for(int i = 0;i < starEffect_PS.Length;++i)
		{
			if(food_GORend[i] == true)
				starEffect_PS[i].Play();
		}
		playEffect = false;
	}
	
	public void CloseRenderAndShowCard()
	{
		for(int i = 0;i < starEffect_PS.Length;++i)
		{
			if(food_GORend[i])
				food_GO[i].renderer.enabled = false;
		}
		closeRender = false;
	}
	
	private IEnumerator _ChangeTheView()
	{
		yield return new WaitForSeconds(0.0f);
		if(enabled)
		{
		}
	}
	
	public void PlayAudio1() { AudioController.PlayAudio(AudioList.AudioId.MONSTER_EVOLVE_01); }
}
