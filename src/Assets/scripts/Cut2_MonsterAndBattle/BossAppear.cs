/*
 * Boss entrance effect on the listed enemy face materials. StartEffect plays the boss music and
 * sound, sets every material to black and enables Update. Over aimAppearLong seconds, the
 * texture's vertical offset slides from 2 to 1, and in the last 20% the color fades up from near
 * black to white. After that, each material is reset to white with zero offset, the list is
 * cleared and the component destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;
public class BossAppear : MonoBehaviour {
	
	Matrix4x4 theMatrix;
	public float aimScale = 2;
	public float aimDarkScale = 0;
	public  float aimAppearLong = 0.3f;
	
	public List<Material> enmeyFace_Mat;
	
	void Awake()
	{
		enabled = false;
		enmeyFace_Mat = new List<Material>();
	}
	
	Color _mColor;
	Material _mMaterial;
	float _proccessedAppear;
	float _processRatio;
	
	void Update()
	{
		_proccessedAppear += Time.deltaTime;
		_processRatio = _proccessedAppear/aimAppearLong;
		
		if(_processRatio < 0.1f)
		{
			aimDarkScale = 0 ;
		}
		
		
		aimScale = 2 - (1*_processRatio);
		
		if(_processRatio > 0.8f)
		{
			// At ratio 0.9, aimDarkScale is 0.5 and every channel, alpha included, becomes 0.51.
			// Before 0.8, the color stays black from StartEffect.
			aimDarkScale = 5 * (_processRatio - 0.8f);
			CountTheColor();
		}
		
		for(int i=0; i<enmeyFace_Mat.Count; i++)
		{
			
			changeOffeset(i);
			AssignMaterial(i);
			
			if(_proccessedAppear > aimAppearLong)
			{
				enmeyFace_Mat[i].color = new Color(1, 1, 1, 1);
				enmeyFace_Mat[i].SetTextureOffset("_MainTex", new Vector2(0,0));
				
				if(i == enmeyFace_Mat.Count -1)
				{
					enmeyFace_Mat.Clear();
					Destroy(this);
				}
			}
		}
	}
	void changeOffeset(int i )
	{
		enmeyFace_Mat[i].SetTextureOffset("_MainTex", new Vector2(0,aimScale));
	}
	
	void CountTheColor()
	{
		_mColor.r = aimDarkScale * 0.98f + 0.02f;
		_mColor.g = aimDarkScale * 0.98f + 0.02f;
		_mColor.b = aimDarkScale * 0.98f + 0.02f;
		_mColor.a = aimDarkScale * 0.98f + 0.02f;
	}
	
	void AssignMaterial(int i)
	{
		enmeyFace_Mat[i].color = _mColor;
	}
	
	public void StartEffect()
	{
		AudioController.PlayMusic( AudioList.MusicId.BOSS_THEME );
		AudioController.PlayAudio( Sound1.instance.bossAppear );
		_mColor = Color.black;
		
		for(int i=0; i<enmeyFace_Mat.Count; i++)
		{
			AssignMaterial(i);
		}
		
		enabled = true;
		
	}
}
