/*
 * Builds a dark, fogged course on top of RepeatTerrain. Create sets the move speed, the camera's
 * far clip and the fog, lays four road segments and two rows of towers, then stacks background
 * layers through GUI3DLib, calling changeDepth before each layer and leaving the depth at 5. Two
 * of the layers are copies of one crystal prefab, and their start positions are stored. Update
 * bobs both crystals around those positions each frame. Update reads the crystal transforms that
 * Create assigns, so Create must run first; Create enables the component as its last step.
 */
using UnityEngine;

public class DarkTerrain : RepeatTerrain {
	public Transform	backGround1T;
	public Transform	backGround2T;
	public Transform	backGround3T;
	public Transform	backGround4T;
	public Transform	backGround5T;

	//	クリスタルについて
	Transform	crystal1_T;
	Transform	crystal2_T;
		/// <summary>
		/// These are world positions, captured once after placement. Update changes only y relative
		/// to them, so the crystals bob in place and never drift over time.
		/// </summary>
		Vector3		crystal1OriPos;
		Vector3		crystal2OriPos;


	/// <summary>
	/// Places four road copies 16.38 apart along z, starting at 3.2845. Segment 3 therefore ends up
	/// farthest, at 3.2845 + 3 × 16.38 = 52.4245, which is why _highestFloorID starts at 3.
	/// </summary>
	protected void		CreateRoad()
	{
		//================================================================
		//	道の作成
		//================================================================
		floor_T			= new Transform[ 4 ];
		_highestFloorID	= 3;
		
		for( int i=0; i<4; i++ )
		{
			floor_T[ i ] = Instantiate( roadPrefab, new Vector3( -10, 8, 3.2845f+16.38f*i ), Quaternion.Euler( -90, 0, 0 ) )	as Transform;
			floor_T[ i ].localScale = new Vector3( 0.35f, 0.3f, 0.3f );
			floor_T[ i ].parent     = MyTerrain.myT;
		}
	}

	public override		void	Create()
	{
		MyTerrain.moveSpeed = 5;
		//================================================================
		//	通常の設定
		//================================================================
		LabyrinthCamera.thisCamera.farClipPlane	    = 500;

		//================================================================
		//	フォグをかける
		//================================================================
		RenderSettings.fog      = true;
		RenderSettings.fogColor = new Color ( 0.07450981f, 0.019607844f, 0.07058824f, 1 );
		
		//================================================================
		//	道の作成
		//================================================================
		CreateRoad();

		//================================================================
		//	建物の作成
		//================================================================
		//左側
		for( int i=0; i<leftTower_Ts.Length; i++ )
		{
			// The tower arrays are not allocated here, so they must already hold their lengths
			// before Create runs. Each tower steps towerZDifference further along z, and its
			// prefab scale is multiplied by 20 rather than set to an absolute size.
			leftTower_Ts[ i ] = Instantiate( towerPrefab, new Vector3( -14.462963f, 5.7f + 2, 4.2845f + i * towerZDifference ), Quaternion.Euler( -90, 0, 0 ) )	as Transform;
			leftTower_Ts[ i ].localScale *= 20;
		leftTower_Ts[ i ].parent     = MyTerrain.myT;
		}
		//右側
		for( int i=0; i<rightTower_Ts.Length; i++ )
		{
			rightTower_Ts[ i ] = Instantiate( towerPrefab, new Vector3( -5.537037f, 5.7f + 2, 4.2845f + i * towerZDifference ), Quaternion.Euler( -90, 0, 0 ) ) as Transform;
			rightTower_Ts[ i ].localScale *= 20;
			rightTower_Ts[ i ].parent     = MyTerrain.myT;
		}
		
		// changeDepth sets the depth used by the addGO calls that follow it, so each layer takes
		// the depth set just before it.
		GUI3DLib.changeDepth( 50 );
		//================================================================
		//	背景1
		//================================================================
		GUI3DLib.addGO( -0.0005f, 0, 1.001f, 0.7f, Instantiate( backGround1T ) as Transform ).parent	= MyTerrain.myT;
	
		
		//======================================
		//	
		//	green crystal
		//
		//======================================
		GUI3DLib.changeDepth( 30 );
		//	Instantiate		内部では MeshorSkinnedMeshRenderer以外はだめ。のでbackGround4T に spriteを付属
		crystal1_T		= GUI3DLib.addGO(  0.7f, 0.07f, 0.173f, 0.223f, Instantiate( backGround4T ) as Transform );
		crystal1_T.parent	= MyTerrain.myT;
		// Read after parenting. Reparenting keeps the world position, so this stores the spot
		// where addGO placed the crystal.
		crystal1OriPos		= crystal1_T.position;
		
		GUI3DLib.changeDepth( 38 );
		crystal2_T		= GUI3DLib.addGO(  0.1f, 0.08f, 0.173f, 0.223f, Instantiate( backGround4T ) as Transform );
		crystal2_T.parent	= MyTerrain.myT;
		crystal2OriPos		= crystal2_T.position;

		//================================================================
		//	
		//  背景の一番後ろ
		//
		//================================================================
		GUI3DLib.changeDepth( 46 );
		GUI3DLib.addGO( -0.0005f, 0, 1.001f, 0.7f, Instantiate( backGround3T ) as Transform ).parent	= MyTerrain.myT;
		
		
		
		//================================================================
		//	
		//  背景の一番一番後ろ
		//
		//================================================================
		GUI3DLib.changeDepth( 44 );
		GUI3DLib.addGO( -0.0005f, 0, 1.001f, 0.7f, Instantiate( backGround5T ) as Transform ).parent	= MyTerrain.myT;
		
		
		//================================================================
		//	赤い光
		//================================================================
		GUI3DLib.changeDepth( 36 );
		GUI3DLib.addGO( -0.0005f, 0, 1.001f, 0.7f, Instantiate( backGround2T ) as Transform ).parent	= MyTerrain.myT;
		
		GUI3DLib.changeDepth( 5 );
		
		enabled	= true;
		
		
	}


	void	Update()
	{	
		// Dividing by 5 keeps each crystal within 0.2 above or below its start. The cosine with a
		// +0.2 phase keeps the two out of step: at Time.time 0, crystal1 sits at its start and
		// crystal2 is about 0.196 higher.
		crystal1_T.position	= new Vector3( crystal1OriPos.x,
		                           Mathf.Sin( Time.time ) / 5 + crystal1OriPos.y,
		                           crystal1OriPos.z );
		crystal2_T.position = new Vector3( crystal2OriPos.x,
		                            Mathf.Cos( Time.time + 0.2f ) / 5 + crystal2OriPos.y,
		                           crystal2OriPos.z );
	}

}
