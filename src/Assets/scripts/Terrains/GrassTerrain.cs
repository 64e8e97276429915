/*
 * Builds a grassy course and drives its scrolling. Create sets speed, far clip and fog, and lays
 * four road segments. It scatters fourteen randomly placed, turned and scaled towers per side,
 * then adds five sky and background layers through GUI3DLib. Two of those layers get a
 * moveBackground component, with opposite signs in the third Mystart argument. _UpdateMove
 * overrides the base step. Each frame it moves towers and road toward the camera and sends any
 * item that has passed behind to the far end, using circular indices into the fixed-size arrays.
 * Once _movedTime exceeds MyTerrain.timePerMove, it unsubscribes from UpdateControl.myEvent and
 * enters battle.
 */
using UnityEngine;

public class GrassTerrain : RepeatTerrain {
	public Transform	backGround1T;
	public Transform	backGround2T;
	public Transform	backGround3T;
	public Transform	backGround4T;
	public Transform	backGround5T;

	/// <summary>
	/// Create reassigns this for each layer, so afterwards it refers to the last layer added.
	/// background2_GO is not assigned in this class.
	/// </summary>
	public 	GameObject	background1_GO;
	public 	GameObject	background2_GO;


	/// <summary>
	/// Four segments are placed 16.38 apart from z 3.2845, and segment 3 is farthest, so it starts
	/// as _highestFloorID. The x scale of 0.49 is wider than DarkTerrain's 0.35.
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
			floor_T[ i ] = Instantiate( roadPrefab, new Vector3( -10, 8, 3.2845f+16.38f*i ), Quaternion.Euler( -90, 0, 0 ) ) as Transform;
			floor_T[ i ].localScale = new Vector3( 0.49f, 0.3f, 0.3f );
			floor_T[ i ].parent     = MyTerrain.myT;
		}
	}

	public override		void	Create()
	{
		MyTerrain.moveSpeed = 5;
		//================================================================
		//	通常の設定
		//================================================================
		LabyrinthCamera.thisCamera.farClipPlane	    = 600;

		//================================================================
		//	フォグをかける
		//================================================================
		RenderSettings.fog      = true;
		RenderSettings.fogColor = new Color( 0.003921569f, 0.023529412f, 0.007843138f, 1 );
		
		//================================================================
		//	道の作成
		//================================================================
		CreateRoad();

		//================================================================
		//	建物の作成
		//================================================================
		leftTower_Ts	= new Transform[ 14 ];
		rightTower_Ts	= new Transform[ 14 ];
		// These assignments replace any inspector values: 14 towers per side, 3 units apart, so
		// each row covers 14 × 3 = 42 units of z.
		towerZDifference = 3;

		//左側
		for( int i=0; i<leftTower_Ts.Length; i++ )
		{
			// Left towers sit 2 to 15 units further left than x -13.46 and 2 to 3 units below y 8,
			// and are jittered by up to half a spacing along z. Right towers mirror this, but
			// their z jitter is only an eighth of the spacing.
			leftTower_Ts[ i ] = Instantiate( towerPrefab, 
			                                new Vector3( -13.462963f - Random.Range( 2f, 15f ), 8 - Random.Range( 2f, 3f ), 4.2845f + i * towerZDifference + Random.Range( -towerZDifference/2, towerZDifference/2 ) ),
			                                Quaternion    .Euler( 0, Random.Range( 90f, 135f ), 0 )
			                                )
				as Transform;
			// Multiplies the prefab scale by 18 to 30.
			leftTower_Ts[ i ].localScale *= 10 + Random.Range( 8f, 20f );
			leftTower_Ts[ i ].parent     = MyTerrain.myT;
		}
		//右側
		for( int i=0; i<rightTower_Ts.Length; i++ )
		{
			rightTower_Ts[ i ] = Instantiate( towerPrefab,
			                                 new Vector3( -6.537037f + Random.Range( 2f, 15f ), 8 - Random.Range( 2f, 3f ), 4.2845f + i * towerZDifference + Random.Range( -towerZDifference/8, towerZDifference/8 ) ),
			                                Quaternion    .Euler( 0, Random.Range( 135f, 180f ), 0 )
			                                 ) as Transform;
			rightTower_Ts[ i ].localScale *= 10 + Random.Range( 8f, 20f );
			rightTower_Ts[ i ].parent     = MyTerrain.myT;
		}
		
		GUI3DLib.changeDepth( 54 );
		//========================
		//
		//    空(一番前)
		//
		//========================
		Transform tmp = Instantiate( backGround5T ) as Transform;

		//背景の中に含まれるmeshを一枚ずつ取得していく
		Transform[]	tmpGO = new Transform[4];
		// The result starts with tmp itself, followed by its descendants.
		tmpGO = tmp.GetComponentsInChildren<Transform>();

		// The pivot change of z -420 is paired with the Translate of +420 after addGO below.
		ModifyMesh.ChangePivotPoint( tmp.GetComponent<MeshFilter>().mesh, new Vector3(0, 0, -420) );

		Transform tmpTmp = GUI3DLib.addGO( -0.0005f, -0.05f, 1.001f, 0.66666f, tmp );
		tmp.Translate( 0, 0, 420 );
		tmpTmp.parent	= MyTerrain.myT;
		
		//========================
		//
		//   後ろの空
		//
		//========================
		GUI3DLib.changeDepth( 52 );
		tmp = Instantiate( backGround3T ) as Transform;

		//背景の中に含まれるmeshを一枚ずつ取得していく
		tmpGO = new Transform[4];
		tmpGO = tmp.GetComponentsInChildren<Transform>();

		// Iterates over childCount + 1 entries: the root at index 0 plus its children. This
		// matches the array only when every descendant is a direct child, and every entry needs a
		// MeshFilter.
		for(int i = 0; i < tmp.transform.childCount + 1; i++){
			// Both branches apply the same -400 pivot change. Only the root, at i == 0, is also
			// translated +400 before addGO.
			if( i != 0 )
				ModifyMesh.ChangePivotPoint( tmpGO[i].GetComponent<MeshFilter>().mesh, new Vector3(0, 0, -400) );
			else{
				ModifyMesh.ChangePivotPoint( tmpGO[i].GetComponent<MeshFilter>().mesh, new Vector3(0, 0, -400) );
				tmpGO[i].Translate( 0, 0, 400 );
			}
		}
		
		tmpTmp = GUI3DLib.addGO( -0.0005f, 0.23f, 1.001f, 0.66666f, tmp );
		// The root gets a second +400 here after addGO, so it is shifted 800 along local z in
		// total.
		tmp.Translate( 0, 0, 400 );
		tmpTmp.parent	= MyTerrain.myT;

		background1_GO = tmpTmp.gameObject;
		background1_GO.AddComponent<moveBackground>();

		// Mystart gets 128 and 1280 scaled by the layer's x scale, a third argument of 1 and 0.05.
		// The middle sky below passes -1 instead of 1.
		background1_GO.GetComponent<moveBackground>().Mystart( 128 * background1_GO.transform.localScale.x , 1280 * background1_GO.transform.localScale.x , 1 ,0.05f );

		// Only the root is moved to layer 10; its children keep their own layers.
		tmp.gameObject.layer		= 10;

		//========================
		//
		//   中間空
		//
		//========================
		GUI3DLib.changeDepth( 50 );
		tmp = Instantiate( backGround4T ) as Transform;

		//背景の中に含まれるmeshを一枚ずつ取得していく
		tmpGO = new Transform[4];
		tmpGO = tmp.GetComponentsInChildren<Transform>();
		
		for(int i = 0; i < tmp.transform.childCount + 1; i++){
			if( i != 0 )
					ModifyMesh.ChangePivotPoint( tmpGO[i].GetComponent<MeshFilter>().mesh, new Vector3(0, 0, -400) );
			else{
				ModifyMesh.ChangePivotPoint( tmpGO[i].GetComponent<MeshFilter>().mesh, new Vector3(0, 0, -400) );
				tmpGO[i].Translate( 0, 0, 400 );
			}
		}

		tmpTmp = GUI3DLib.addGO( -0.0005f, 0.23f, 1.001f, 0.66666f, tmp );
		tmp.Translate( 0, 0, 400 );
		tmpTmp.parent	= MyTerrain.myT;
		
		background1_GO = tmpTmp.gameObject;
		background1_GO.AddComponent<moveBackground>();
		
		background1_GO.GetComponent<moveBackground>().Mystart( 128 * background1_GO.transform.localScale.x , 1280 * background1_GO.transform.localScale.x , -1 , 0.05f );

		tmp.gameObject.layer		= 10;
		

		//================================================================
		//	
		//  背景の一番後ろ
		//  
		//================================================================
		GUI3DLib.changeDepth( 46 );

		tmp = Instantiate( backGround1T ) as Transform;

		//背景の中に含まれるmeshを一枚ずつ取得していく
		tmpGO = new Transform[4];
		tmpGO = tmp.GetComponentsInChildren<Transform>();

		for(int i = 0; i < tmp.transform.childCount + 1; i++){
			if( i != 0 )
				ModifyMesh.ChangePivotPoint( tmpGO[i].GetComponent<MeshFilter>().mesh, new Vector3(0, 0, -200) );
			else{
				ModifyMesh.ChangePivotPoint( tmpGO[i].GetComponent<MeshFilter>().mesh, new Vector3(0, 0, -200) );
				// The two back layers use 200 instead of 400, and the root is translated -200 here
				// and then +200 after addGO, so its two shifts cancel.
				tmpGO[i].Translate( 0, 0, -200 );
			}
		}

		tmpTmp = GUI3DLib.addGO( -0.0005f, 0.1f, 1.001f, 0.66666f, tmp );
		tmp.Translate( 0, 0, 200 );
		tmpTmp.parent	= MyTerrain.myT;

		background1_GO = tmpTmp.gameObject;
		
		tmp.gameObject.layer		= 10;
		
		//================================================================
		//	
		//  背景の一番一番後ろ
		//
		//================================================================
		GUI3DLib.changeDepth( 48 );

		tmp = Instantiate( backGround2T ) as Transform;

		//背景の中に含まれるmeshを一枚ずつ取得していく
		tmpGO = new Transform[4];
		tmpGO = tmp.GetComponentsInChildren<Transform>();

		for(int i = 0; i < tmp.transform.childCount + 1; i++){
			if( i != 0 )
					ModifyMesh.ChangePivotPoint( tmpGO[i].GetComponent<MeshFilter>().mesh, new Vector3(0, 0, -200) );
			else{
				ModifyMesh.ChangePivotPoint( tmpGO[i].GetComponent<MeshFilter>().mesh, new Vector3(0, 0, -200) );
				tmpGO[i].Translate( 0, 0, -200 );
			}
		}
		
		tmpTmp = GUI3DLib.addGO( -0.0005f, 0, 1.001f, 0.66666f, tmp );
		tmp.Translate( 0, 0, 200 );
		tmpTmp.parent	= MyTerrain.myT;

		background1_GO = tmpTmp.gameObject;
		
		tmp.gameObject.layer		= 10;
		
		// Depth is left at 5 once every layer has been added.
		GUI3DLib.changeDepth( 5 );
	}
	
	protected override void		_UpdateMove()
	{
		// When the time runs out, the method unsubscribes and calls EnterBattleZone, then returns
		// before anything moves that frame.
		_movedTime	+= Time.deltaTime;
		if( _movedTime > MyTerrain.timePerMove )
		{
			UpdateControl.myEvent	-= _UpdateMove;
			
			//バトルシーンへの移行
			Labyrinth.instance.EnterBattleZone( true );
			
			return;
		}
		
		// The loop uses leftTower_Ts.Length for both rows, so the right array must be at least as
		// long as the left; Create makes both 14.
		for( int i=0; i<leftTower_Ts.Length; i++ )
		{
			leftTower_Ts[i].position	= new Vector3(       leftTower_Ts[i].position.x,       leftTower_Ts[i].position.y, leftTower_Ts[i].position.z        - MyTerrain.moveSpeed * Time.deltaTime );
			rightTower_Ts[i].position	= new Vector3( rightTower_Ts[i].position.x, rightTower_Ts[i].position.y, rightTower_Ts[i].position.z	       - MyTerrain.moveSpeed * Time.deltaTime);
		}
		
		// A tower whose z falls below 4.6729097 jumps ahead by the row length (14 × 3 = 42) plus
		// jitter. Then the lowest index advances, and 13 wraps to 0.
		if( leftTower_Ts[ _lowestLeftTowerID ].position.z < 4.6729097f )
		{
			leftTower_Ts[ _lowestLeftTowerID ].position	= new Vector3( leftTower_Ts[_lowestLeftTowerID ].position.x,
			                                                          leftTower_Ts[_lowestLeftTowerID ].position.y,
			                                                          leftTower_Ts[ _lowestLeftTowerID ].position.z + leftTower_Ts.Length * towerZDifference + Random.Range( -towerZDifference/2, towerZDifference/2 ) );
			if( ++_lowestLeftTowerID >= leftTower_Ts.Length )	_lowestLeftTowerID	= 0;
		}
		
		if( rightTower_Ts[ _lowestRightTowerID ].position.z < 4.6729097f )
		{
			rightTower_Ts[ _lowestRightTowerID ].position	= new Vector3( rightTower_Ts[_lowestRightTowerID ].position.x,
			                                                             rightTower_Ts[_lowestRightTowerID ].position.y,
			                                                             rightTower_Ts[ _lowestRightTowerID ].position.z + rightTower_Ts.Length * towerZDifference + Random.Range( -towerZDifference/2, towerZDifference/2 ) );
			if( ++_lowestRightTowerID >= rightTower_Ts.Length )	_lowestRightTowerID	= 0;
		}
		
		
		for(int i=0; i<4; i++ )
		{
			floor_T[i].position = new Vector3( floor_T[i].position.x, floor_T[i].position.y, floor_T[i].position.z - MyTerrain.moveSpeed * Time.deltaTime ); 
		}

		// Once the nearest segment passes z -13.095499, it is placed 16.38 beyond the current
		// farthest one, and the farthest index becomes the one just moved. Example: with lowest 0
		// and highest 3, segment 0 moves past 3, lowest becomes 1 and highest becomes 0.
		if( floor_T[ _lowestFloorID ].position.z < -13.095499f )
		{
			floor_T[_lowestFloorID].position		= new Vector3( floor_T[_highestFloorID].position.x, floor_T[_highestFloorID].position.y, floor_T[_highestFloorID].position.z + 16.38f );
			
			if( ++_lowestFloorID == 4 )	_lowestFloorID	= 0;
			
			if( _lowestFloorID == 0 )	_highestFloorID	= 3;
			else						_highestFloorID	= _lowestFloorID - 1;
		}
	}

}
