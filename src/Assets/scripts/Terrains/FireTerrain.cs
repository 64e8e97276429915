/*
 * Sets up a fire-themed course. Awake pins the object's position and registers it as MyTerrain's
 * instance and root transform, which Create then uses as the parent for everything it spawns.
 * Create sets speed, a short far clip of 71 and black fog, then lays four road segments. It
 * scatters two rows of six towers with random z jitter, rotation and scale, then adds a sky layer
 * and a beam layer. Update scrolls the beam material's texture every frame.
 */
using UnityEngine;

public class FireTerrain : RepeatTerrain
{
    [HideInInspector]
    public Material floor_Mat;
	public Material backgroundMat2;
	public float	floorTexOffsetY;
	public Transform	background1T;

	private float						yTextureScale;

	private Vector2[]					mouthObjectUV;
	
	private Vector2[]					towerObjectUV;
	
	private	Vector2[]					roadObjectUV;

	void	Awake()
	{
		transform.position = new Vector3( -4.794434f, -2.654476f, 9.556231f );
		// Create parents everything it spawns to MyTerrain.myT, so this registration has to happen
		// before Create runs.
		MyTerrain.instance = this;
		MyTerrain.myT      = transform;
	}


	public override		void	Create ()
	{
		MyTerrain.moveSpeed = 5;
		//----------------------------------------------------------------
		LabyrinthCamera.thisCamera.farClipPlane = 71;

		//----------------------------------------------------------------
		//	背景のフォグをかける
		//----------------------------------------------------------------
		RenderSettings.fog      = true;
		RenderSettings.fogColor = Color.black;

		//----------------------------------------------------------------
		//	要素の参照作成
		//----------------------------------------------------------------
		floor_T    = new Transform[ 4 ];
		_highestFloorID    = 3;
		leftTower_Ts  = new Transform[ 6 ];
		rightTower_Ts = new Transform[ 6 ];
		
		for( int i=0; i<4; i++ )
		{
			floor_T[ i ] = Instantiate( roadPrefab, new Vector3( -10, 8, 3.2845f+16.38f*i ), Quaternion.identity ) as Transform;
			floor_T[ i ].localScale = new Vector3( 35, 30, 30 );
			floor_T[ i ].parent     = MyTerrain.myT;
		}
		
		
		//	<建物>
		for( int i=0; i<leftTower_Ts.Length; i++ )
		{
			// Each tower is jittered by up to half a spacing along z, spun to a random angle on
			// one axis, and scaled 10 to 26 times its prefab scale. The right row repeats this at
			// its own x.
			leftTower_Ts[ i ] =      Instantiate( towerPrefab, new Vector3( -14.462963f, 7.7f, 17.2845f+i*towerZDifference + Random.Range( -towerZDifference/2, towerZDifference/2 ) ), Quaternion.Euler( -90, Random.Range( 0f, 360f ), 0 ) ) as Transform;
			leftTower_Ts[ i ].localScale *= 10+Random.Range( 0f, 16f );
			leftTower_Ts[ i ].parent     = MyTerrain.myT;
		}
		for( int i=0; i<rightTower_Ts.Length; i++ )
		{
			rightTower_Ts[ i ] =     Instantiate( towerPrefab, new Vector3( -5.537037f, 7.7f, 17.2845f+i*towerZDifference + Random.Range( -towerZDifference/2, towerZDifference/2 ) ), Quaternion.Euler( -90, Random.Range( 0f, 360f ), 0 ) ) as Transform;
			rightTower_Ts[ i ].localScale *= 10+Random.Range( 0f, 16f );
			rightTower_Ts[ i ].parent     = MyTerrain.myT;
		}
		//	<建物ここまで>
		
		GUI3DLib.changeDepth( 50 );

		//========================
		//
		//	後ろの空
		//
		//========================
		GUI3DLib.addGO( -0.0005f, 0, 1.001f, 0.66666f, Instantiate( background1T ) as Transform ).parent	= MyTerrain.myT;

		//========================
		//
		//	ビームを作成
		//  
		//========================
		GUI3DLib.changeDepth( 49 );
		GUI3DLib.addPic( -0.0005f, 0, 1.001f, 0.78f, backgroundMat2, new Float4( 0, 0, 1, 0.88f ) );
		JO.tmpT.parent		= MyTerrain.myT;
		JO.tmpGO.layer 		= 10;


		GUI3DLib.changeDepth( 5 );


	}
	void	Update()
	{
		// Scrolls the beam texture downward by 0.05 per second, which is one full texture height
		// every 20 seconds.
		backgroundMat2.mainTextureOffset += new Vector2( 0, -0.05f * Time.deltaTime );
	}
}
