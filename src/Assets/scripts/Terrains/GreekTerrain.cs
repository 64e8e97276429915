/*
 * Builds a fogged course at moveSpeed 10. Create lays four unscaled road segments 24 units apart
 * and adds three background layers through GUI3DLib. The last two layers are converted to
 * GUI-camera space and placed at a fixed layer z. _UpdateMove scrolls and recycles only the road,
 * with no towers. Once _movedTime exceeds MyTerrain.timePerMove, it unsubscribes and enters
 * battle.
 */
using UnityEngine;

public class GreekTerrain : RepeatTerrain {
	public Transform	backGround1_T;
	public Transform	backGround2_T;
	public Transform	backGround3_T;
	

	public override		void	Create()
	{
		MyTerrain.moveSpeed = 10;
		LabyrinthCamera.thisCamera.farClipPlane	    = 500;

		//================================================================
		//	フォグをかける
		//================================================================
		RenderSettings.fog      = true;
		RenderSettings.fogColor = new Color ( 0.38039216f, 0.34117648f, 0.24705882f, 1 );
		
		
		//================================================================
		//	道の作成
		//================================================================
		floor_T			= new Transform[ 4 ];
		_highestFloorID	= 3;
		
		for( int i=0; i<4; i++ )
		{
			floor_T[i] = Instantiate( roadPrefab, new Vector3( -10, 8, 3.2845f+24*i ),                    Quaternion.Euler( 0,0,0 ) ) as Transform;
			floor_T[ i ].parent     = MyTerrain.myT;
		}

		GUI3DLib.changeDepth( 50 );
		//========================
		//
		//		後ろの一番後ろの島
		//
		//========================
		Transform	tmp = GUI3DLib.addGO( -0.0005f, 0, 1.001f, 0.85f, Instantiate( backGround1_T ) as Transform );
		// Only this rearmost layer is lifted 4 units and put on layer 10.
		tmp.Translate( 0, 4, 0 );
		tmp.parent		= MyTerrain.myT;
		tmp.gameObject.layer		= 10;

		GUI3DLib.changeDepth( 49 );
		tmp = GUI3DLib.addGO( -0.0005f, 0, 1.001f, 0.85f, Instantiate( backGround2_T ) as Transform );
		// The position is converted into the GUI camera's space, then z is replaced with the
		// smallDecoration1 layer's z. The local scale is set absolutely after parenting,
		// overriding whatever addGO gave it.
		tmp.position = GUILib.cameraPosToGUICameraPos( tmp.position );
		tmp.position = new Vector3( tmp.position.x, tmp.position.y, GUILib.getLayerZPos( (int)GUILib.EventLayerYPos.smallDecoration1 ) );
		tmp.parent	= MyTerrain.myT;
		tmp.localScale	= new Vector3( 0.0137f, 0.0159f, 0.0012f );

		
		GUI3DLib.changeDepth( 48 );
		tmp = GUI3DLib.addGO( -0.0005f, 0, 1.001f, 0.85f, Instantiate( backGround3_T ) as Transform );
		tmp.position = GUILib.cameraPosToGUICameraPos( tmp.position );
		tmp.position = new Vector3( tmp.position.x, tmp.position.y, GUILib.getLayerZPos( (int)GUILib.EventLayerYPos.smallDecoration1 ) );
		tmp.parent	= MyTerrain.myT;
		tmp.localScale	= new Vector3( 0.0137f, 0.0159f, 0.0012f );

		GUI3DLib.changeDepth( 5 );

	}

	protected override void		_UpdateMove()
	{
		_movedTime	+= Time.deltaTime;
		if( _movedTime > MyTerrain.timePerMove )
		{
			UpdateControl.myEvent	-= _UpdateMove;
			
			//バトルシーンへの移行
			Labyrinth.instance.EnterBattleZone( true );
			
			return;
		}
		for(int i=0; i<4; i++ )
		{
			floor_T[i].position = new Vector3( floor_T[i].position.x, floor_T[i].position.y, floor_T[i].position.z - MyTerrain.moveSpeed * Time.deltaTime );
		}

		// The threshold of -20.7155 and step of 24 match the 24-unit spacing. A segment past this
		// z goes to the farthest one's z + 24, and the indices then advance circularly, just as in
		// GrassTerrain.
		if( floor_T[ _lowestFloorID ].position.z < -20.7155f )
		{
			floor_T[_lowestFloorID].position		= new Vector3( floor_T[_highestFloorID].position.x, floor_T[_highestFloorID].position.y, floor_T[_highestFloorID].position.z + 24 );
			
			if( ++_lowestFloorID == 4 )	_lowestFloorID	= 0;
			
			if( _lowestFloorID == 0 )	_highestFloorID	= 3;
			else						_highestFloorID	= _lowestFloorID - 1;
		}
	}

}
