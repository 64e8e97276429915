/*
 * Builds a dungeon on an integer grid, turning Int3 cells into world positions using floorWidth
 * horizontally, wallHeight per level and a fixed offset. Awake registers the terrain and fixes the
 * route: eight waypoints, their world positions and a tag per point. CreateRoad walks a point list
 * pair by pair, filling straight runs with corridor pieces or stairs. It puts a walled corner at
 * each inner point and a hall after the last. MoveToNextPoint hands movement to gameplay.CamMove.
 */
using UnityEngine;

public class DungeonTerrain : MyTerrain
{
	public const float floorWidth = 5.1851845f;
	/// <summary>
	/// Half of floorWidth; stairs are offset by it from a cell's position.
	/// </summary>
	public const float halfFloorWidth = 2.5925922f;

	public const float wallWidth = 0.9228946f;
	public const float wallHeight = 4.138363f;
	
	public GameObject corridor;
	public GameObject largeHall;
	public GameObject smallHall;
	public GameObject column;
	public GameObject wall;
	public GameObject floor;
	public GameObject door;
	public GameObject doorFrame;
	public GameObject corner;
	
	public Texture floorTex;
	public Texture wallTex;
	public Texture ceilingTex;
	public GamePlay gamePLay;
	public Transform dungeonT;

	public int  LenghtArray; 
	public Int3[]  wayPoints; 
	public Vector3[] WouldPos;
	public string[] PointTag;

	void Awake()
	{
		MyTerrain.instance = this;
		MyTerrain.gameplay = GamePlay.getInstance ();

		// Must match the lengths of wayPoints and PointTag, which hold eight entries each.
		LenghtArray = 8;

		wayPoints = new Int3[]
		{		
			new Int3(0,0,0),
			new Int3(0,0,2),
			new Int3(0,0,4),
			new Int3(2,0,4),
			new Int3(5,0,4),
			new Int3(5,1,9),
			new Int3(5,1,13),
			new Int3(5,1,20),

		};
		WouldPos = new Vector3[LenghtArray];
		for (int i = 0; i <= LenghtArray - 1; i++) {
						// For example, (5,1,9) maps to about (15.93, 12.14, 48.95).
						WouldPos [i] = GetWorldPos (wayPoints [i]);
				}

		PointTag = new string[]{"Stop","Battle","Stop","Battle","Stop","Stop","BossBattle","Stop"};



	}
	
	/// <summary>
	/// Puts all four walls around cell (0,0,0).
	/// </summary>
	public override void Create ()
	{
		CreateFrontWall (new Int3 (0, 0, 0));
		CreateBackWall (new Int3 (0, 0, 0));
		CreateLeftWall (new Int3 (0, 0, 0));
		CreateRightWall (new Int3 (0, 0, 0));
	}

	/// <summary>
	/// Sets the accelerate and turn flags and clears stop before asking CamMove to process the
	/// move.
	/// </summary>
	public override void MoveToNextPoint ()
	{
		gameplay.CamMove.Accel = true;
		gameplay.CamMove.turn = true;
		gameplay.CamMove.stop = false;
		gameplay.CamMove.ProcessMove ();
	}

	public void CreateRoom(Int3 pos)
	{
		
		// The hall sits one cell further along both x and z from the given point.
		GameObject tmpRoom = Instantiate(largeHall, GetWorldPos(new Int3(pos.x+1,pos.y,pos.z+1)), Quaternion.Euler(270,180,0)) as GameObject;
		// GetComponentInChildren returns the first OneSideDoorOpen under the hall; if the prefab
		// has none, this line throws.
		tmpRoom.GetComponentInChildren<OneSideDoorOpen>().a.transform.parent = null;
	}
	
	public void CreateRoad(Int3[] pos)
	{
		// Consecutive points must share x or z, and a list with fewer than two points builds
		// nothing.
		for (int i = 0; i < pos.Length - 1; i++)
		{
			if(pos[i].y==pos[i+1].y)
			{
				CreateCorridor(pos[i], pos[i+1]);
			}
			else
			{
				CreateStairs(pos[i], pos[i+1]);
			}
			// An inner point gets a corner open toward both neighbours; only the final pair ends
			// in a room.
			if(i+2<pos.Length)
			{
				CreateCorner(pos[i+1], pos[i], pos[i+2]);				
			}
			else
			{
				CreateRoom(pos[i+1]);
			}
		}
	}
	
	
	public void CreateStairs(Int3 fromPos, Int3 toPos)
	{
		// Counts the levels climbed. The direction of travel is ignored, so the stair always runs
		// from fromPos along +z, or along +x after the 90 degree turn.
		int yDistance = Mathf.Abs(fromPos.y - toPos.y);
		
		if (fromPos.x == toPos.x)
		{
			// Counts the cells strictly between the endpoints, so endpoints one apart give 0 and a
			// zero divisor. For (5,0,4) to (5,1,9) this gives 4 cells, 3 * 4 = 12 as the first
			// argument, and 4.138363 / 12 ≈ 0.345 as the third.
			int zDistance = Mathf.Abs(fromPos.z - toPos.z) - 1;
			Transform t = CreateStair.CreateWithWall(3 * zDistance, floorWidth, ((float)yDistance * wallHeight) / (3 * ((float)zDistance)), 1.7283949f, wallHeight, wallTex, ceilingTex, floorTex);
			
			// Columns are added before t is moved, so they keep their offsets from t when it is
			// placed below.
			AddColumnFromLowerLeftPivot(t, (float)zDistance, (float)yDistance);
			
			// Places the pivot at the cell's -x, +z edge.
			t.position = GetWorldPos(fromPos) + new Vector3(-halfFloorWidth, 0, halfFloorWidth);

		}
		else
		{
			int xDistance = Mathf.Abs(fromPos.x - toPos.x) - 1;
			Transform t = CreateStair.CreateWithWall(3 * xDistance, floorWidth, ((float)yDistance * wallHeight) / (3 * ((float)xDistance)), 1.7283949f, wallHeight, wallTex, ceilingTex, floorTex);
			AddColumnFromLowerLeftPivot(t, (float)xDistance, (float)yDistance);
			t.position = GetWorldPos(fromPos) + new Vector3(halfFloorWidth, 0, halfFloorWidth);
			t.eulerAngles = new Vector3(0, 90, 0);
		}
	}
	
	/// <summary>
	/// Adds two columns as children of t: one floorWidth along world x from t, and one yDistance
	/// levels up and zDistance cells along world z. Parenting keeps these offsets as t is later
	/// moved and rotated.
	/// </summary>
	public void AddColumnFromLowerLeftPivot(Transform t, float zDistance, float yDistance)
	{
		(Instantiate(column, new Vector3(t.position.x + floorWidth, t.position.y, t.position.z), Quaternion.Euler(-90, 0, 0)) as GameObject).transform.parent = t;
		(Instantiate(column, new Vector3(t.position.x, t.position.y + yDistance * wallHeight, t.position.z + zDistance * floorWidth), Quaternion.Euler(-90, 0, 0)) as GameObject).transform.parent = t;
	}
	
	public void CreateCorridor(Int3 fromPos, Int3 toPos)
	{
		Int3 f;
		Int3 _toPos;
		
		// Endpoints are sorted so the loop runs upward. Only the cells strictly between them get
		// corridor pieces, so neighbouring points get none.
		if (fromPos.x == toPos.x)
		{
			if (fromPos.z < toPos.z)
			{
				f = fromPos;
				_toPos = toPos;
			}
			else
			{
				f = toPos;
				_toPos = fromPos;
			}
			for (int z = f.z + 1; z < _toPos.z; z++)
			{
				Instantiate(corridor, GetWorldPos(new Int3(f.x, f.y, z)), Quaternion.Euler(-90, 0, 0));
			}
		}
		else
		{
			if (fromPos.x < toPos.x)
			{
				f = fromPos;
				_toPos = toPos;
			}
			else
			{
				f = toPos;
				_toPos = fromPos;
			}
			for (int x = f.x + 1; x < _toPos.x; x++)
			{
				// Runs along x use the piece turned 90 degrees.
				Instantiate(corridor, GetWorldPos(new Int3(x, f.y, f.z)), Quaternion.Euler(-90, 90, 0));
			}
		}
	}
	
	public void CreateCorner(Int3 pos, bool haveFront = false, bool haveBack = false, bool haveLeft = false, bool haveRight = false)
	{
		// Places a floor tile below and a flipped tile at wallHeight as the ceiling.
		Instantiate(floor, GetWorldPos(pos), Quaternion.Euler(270, 0, 0));
		Instantiate(floor, GetWorldPos(pos) + new Vector3(0, wallHeight, 0), Quaternion.Euler(90, 0, 0));
		
		if (haveFront)
			CreateFrontWall(pos);
		if (haveBack)
			CreateBackWall(pos);
		if (haveLeft)
			CreateLeftWall(pos);
		if (haveRight)
			CreateRightWall(pos);
	}
	
	public void CreateFrontWall(Int3 pos)
	{
		Instantiate(wall, GetWorldPos(pos), Quaternion.Euler(270, 90, 0));
	}
	
	public void CreateBackWall(Int3 pos)
	{
		Instantiate(wall, GetWorldPos(pos), Quaternion.Euler(270, 270, 0));
	}
	
	public void CreateLeftWall(Int3 pos)
	{
		Instantiate(wall, GetWorldPos(pos), Quaternion.Euler(270, 0, 0));
	}
	
	public void CreateRightWall(Int3 pos)
	{
		Instantiate(wall, GetWorldPos(pos), Quaternion.Euler(270, 180, 0));
	}
	
	public void CreateCorner(Int3 pos, Int3 toPos1, Int3 toPos2)
	{
		bool haveFront = true; //z++
		bool haveBack = true; //z--
		bool haveLeft = true; //x--
		bool haveRight = true; //x++
		
		// Each neighbour removes the wall facing it. For example, pos (0,0,4) between (0,0,2) and
		// (2,0,4) loses its back and right walls and keeps front and left.
		if (pos.x == toPos1.x)
		{
			if (toPos1.z < pos.z)
				haveBack = false;
			else
				haveFront = false;
		}
		else if (toPos1.x < pos.x)
			haveLeft = false;
		else
			haveRight = false;
		
		if (pos.x == toPos2.x)
		{
			if (toPos2.z < pos.z)
				haveBack = false;
			else
				haveFront = false;
		}
		else if (toPos2.x < pos.x)
			haveLeft = false;
		else
			haveRight = false;
		
		CreateCorner(pos, haveFront, haveBack, haveLeft, haveRight);
		
	}
	
	public void CreateDoor(Int3 fromPos, Int3 toPos)
	{
		
	}
	
	public void Create33Room(Int3 pos)
	{
		
	}
	
	public void Create22Room(Int3 pos)
	{
		
	}
	
	public static Vector3 GetWorldPos(Int3 pos)
	{
		// Maps grid to world: x and z times floorWidth, y times wallHeight, then a fixed offset,
		// so (0,0,0) maps to (-10, 8, 2.2845).
		return new Vector3(pos.x * floorWidth , pos.y * wallHeight, pos.z * floorWidth) + new Vector3(-10f,8,2.2845f);
	}
	
	public static Vector3 GetWorldPos(Float3 pos)
	{
		return new Vector3(pos.x * floorWidth , pos.y * wallHeight, pos.z * floorWidth) + new Vector3(-10f,8,2.2845f);
	}
	
	
	public static Vector3 GetWorldPos_MiddleY(float x,float y, float z)
	{
		// Same mapping, raised by half a wallHeight to mid-wall height.
		return new Vector3(x * floorWidth , y * wallHeight, z * floorWidth) + new  Vector3(0,wallHeight/2,0) + new Vector3(-10f,8,2.2845f);
	}
	
	public static Vector3 GetWorldPos_MiddleY(Float3 pos)
	{
		return new Vector3(pos.x * floorWidth, pos.y * wallHeight, pos.z * floorWidth) + new Vector3(0,wallHeight/2,0) + new Vector3(-10f,8,2.2845f);
	}
	
	
}
