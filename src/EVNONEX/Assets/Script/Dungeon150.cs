/*
 * Builds a grid dungeon for one run. MyStart either reloads a saved path or draws a random one,
 * held as parallel lists of cell waypoints and tags (Stop, Battle, RoomBattle). It then turns that
 * path into prefab geometry and caches each waypoint's world position. Corridors and stairs join
 * consecutive road points, corners fill the bends, and fixed prefab rooms go at RoomBattle points
 * and at the end of the path. GetWorldPos is the one mapping from integer cells to world space
 * that every placement uses. Awake must register the instance before MyStart is called, and
 * WouldPos and corridorPortionParentTCounter are set only at the end of MyStart.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dungeon150 : Dungeon {

	/// <summary>
	/// Side length of one grid cell in world units. GetWorldPos multiplies the x and z cell indices
	/// by it.
	/// </summary>
	public const float floorWidth = 6.222222f;
	/// <summary>
	/// Half a cell, used to move a cell's corner to its middle or to shift a room across the path.
	/// </summary>
	public const float halfFloorWidth = 3.111111f;
	/// <summary>
	/// Height of one storey. A y step of one cell raises positions by this amount, and ceilings sit
	/// this far above their floor.
	/// </summary>
	public const float wallHeight = 4.966036f;
	public float wallThickness;
	 
	public GameObject concaveCorner;
	public GameObject convexCorner;
	public GameObject largeWall;
	public GameObject largeWall2;
	public GameObject smallWall;
	public GameObject smallWall2;
	public GameObject floor;
	public GameObject ceiling;
	public GameObject smallFloor;
	public GameObject fixedRoom;
	public GameObject fixedRoom1;
	public GameObject fixedRoom2;
	public GameObject arch;

	public Texture floorTex;
	public Texture wallTex;
	public Texture ceilingTex;

	public GamePlay gamePLay;
	public GameObject treasureChestClosed;
	public GameObject treasureChestOpen;
	public GameObject chain;
	public GameObject barrel;
	public GameObject deadEnd;
	public GameObject skeleton;

	public GameObject torch;
	public Transform dungeonT;

	/// <summary>
	/// Path cells in walking order. PointTag holds one tag per entry at the same index, and MyStart
	/// fills both lists, either by generating them or by restoring them.
	/// </summary>
	[HideInInspector]
	public List<Int3> wayPoints = new List<Int3>();
	/// <summary>
	/// Every fixed room instantiated (RoomBattle side rooms and the end room), in creation order.
	/// </summary>
	[HideInInspector]
	public List<GameObject> roomWay = new List<GameObject>();
	

	/// <summary>
	/// Scales go on x and z so its first renderer spans exactly one cell. The scale is reset first
	/// so the measured bounds do not already include an earlier scale. Example: bounds 12.444444 by
	/// 3.111111 give a scale of (0.5, 1, 2).
	/// </summary>
	void _CalculateSize(GameObject go){
		go.transform.localScale = Vector3.one;
		
		Renderer tmpRenderer = go.GetComponentsInChildren<Renderer>(true)[0];
		if(tmpRenderer == null){
			tmpRenderer = go.GetComponentsInChildren<Renderer>(true)[1];
			tmpRenderer.transform.localPosition = new Vector3(-floorWidth,0,-floorWidth);
		}
		Vector3 tmpSize = tmpRenderer.bounds.size;
		go.transform.localScale = new Vector3(floorWidth/tmpSize.x, 1, floorWidth/tmpSize.z);
	}


	/// <summary>
	/// Registers this dungeon in Awake. MyStart is not a Unity message, so other code has to call
	/// it.
	/// </summary>
	private void Awake() {
		MyTerrain.instance = this;
	}

	public void MyStart() {

									
		MyTerrain.gameplay = GamePlay.getInstance();
		MyTerrain.myT = transform;

		// Restoring reuses the saved waypoint and tag lists as they are, so no random path is
		// drawn.
		if(RestoreGameplay.isRestoring){
			wayPoints = Game.runtimeData.gamePlayDungeonWaypointData;
			PointTag = Game.runtimeData.gamePlayDungeonTagData;
			LenghtArray = wayPoints.Count;
		}else{
			int numOfBattle = 0;
			int changeAngle = 0;
			int changeAngle2=0;
			bool afterRoom = false;
			int val1 = -7;
			
			
			// The path starts with two Stop points two cells apart along +z. Their difference sets
			// the direction of the first step.
			wayPoints.Add(new Int3(0,0,-7));
			wayPoints.Add(new Int3(0,0,-5));
			PointTag.Add("Stop");
			PointTag.Add("Stop");
			
			// roomCount rises exactly once per pass, on inner step 0, so the loop makes
			// Labyrinth.totalBattleZone passes. Each pass adds two waypoints and two tags, which
			// keeps the lists aligned. A total of zero or less leaves only the two start points.
			for(int roomCount = 1;roomCount <= Labyrinth.totalBattleZone;){
				int angleX = 0;
				int angleZ = 0;
				
				// value1 is the anchor, the last point before this pass. Both new points are
				// measured from it, not from each other.
				int value1 = (wayPoints.Count - 1);
			
				bool nomalStraight = true;
				bool specialRoad = false;
				bool field = false;
				bool haveRoom = false;
				bool odevenRoom = false;

				
				// An even draw (10 of the 20 values) picks the positive direction when a special
				// road turns the path.
				int isRoomFirstCheck = Random.Range(0,20);
				if(isRoomFirstCheck%2==0){
					odevenRoom = true;
				}
				
				// A prefab room replaces the battle only when exactly two battles are already
				// placed and totalBattleZone is above 4.
				if(numOfBattle > 0 && numOfBattle <= Labyrinth.totalBattleZone-2 && Labyrinth.totalBattleZone > 4){
					if(numOfBattle == 2 || numOfBattle == 2){
						haveRoom = true;
					}
				}
				
				// Draws 0, 2 and 4 make this pass turn (3 chances in 5). This never happens on the
				// first pass, because numOfBattle is still 0 there.
				int uniqueRoad = Random.Range(0,5);
				if(uniqueRoad%2==0 && numOfBattle > 0){
					specialRoad = true;
				}
				
				
				
				if(nomalStraight){
					// The previous step is axis-aligned, so one component is zero and the other's
					// sign becomes a 3-cell step on that axis. Example: (0,0,-5) minus (0,0,-7) is
					// (0,0,2), which gives angleZ = 3.
					Int3 derectionDif = wayPoints[value1] - wayPoints[value1-1];
					if(derectionDif.x == 0){
						if(derectionDif.z > 0){
							angleZ = 3;
						}else{
							angleZ = -3;
						}
						
					}else if(derectionDif.z == 0){
						if(derectionDif.x > 0){
							angleX = 3;
						}else{
							angleX = -3;
						}
					}
					
					// Step 0 adds the battle point at anchor + 1×angle, and step 1 adds a Stop at
					// anchor + 2×angle. The angle values carry over between the steps, so a turn
					// made in step 0 also applies to step 1.
					for(int countAngleC = 0;countAngleC < 2 ;countAngleC++){
						int v_Buffer = 0;
						// A special road swaps the axis, so the path turns 90° at the anchor.
						// v_Buffer = 3 records the turn for the after-room shift below.
						if(countAngleC == 0 && specialRoad && !field){
							if(angleX != 0){
								angleX = 0;
								if(odevenRoom){
									angleZ = 3;
								}else{
									angleZ = -3;
								}
							}else if(angleZ != 0){
								angleZ = 0;
								if(odevenRoom){
									angleX = 3;
								}else{
									angleX = -3;
								}
							}
							v_Buffer = 3;
						}
						// Flips a z step that would put the point below val1, the z of the
						// previous anchor (starting at -7). This steers the path away from -z.
						if((wayPoints[value1].z + angleZ) < val1){
							angleZ = -angleZ;
						}
						
						if(changeAngle != 0){
							if(changeAngle2 == angleX){
								angleX = -angleX;
							}
						}
						
						// The last battle pass doubles the step, so its points sit 6 and 12 cells
						// from the anchor. v_Buffer doubles with it, so a turn there no longer
						// counts as 3.
						if(numOfBattle == (Labyrinth.totalBattleZone-1)){
							angleX = angleX*2;
							angleZ = angleZ*2;
							v_Buffer = v_Buffer*2;
						}
						
						// field is false here unless a room was set up in step 0, so a room pass
						// adds nothing in step 1.
						if(field != true){
							if(countAngleC == 0){
								if(haveRoom){
									PointTag.Add("RoomBattle");
									field = true;	
									roomCount++;
								}else{
									PointTag.Add("Battle");
									numOfBattle++;	
									roomCount++;
								}
							}else{
								PointTag.Add("Stop");
							}
							// In the pass right after a room, the new points are shifted on the
							// axis of travel by v_Buffer1 cells: 1 if this pass turned, otherwise
							// 2. Example: anchor (0,0,9), angleZ 3, no turn gives (0,0,10) and
							// (0,0,13).
							if(!afterRoom){
								wayPoints.Add(wayPoints[value1]+new Int3(angleX*(countAngleC+1),0,angleZ*(countAngleC+1)));
							}else{
								{
								
								int v_Buffer1 = 0;
								if(v_Buffer == 3){
									v_Buffer1 = 1;
								}else{
									v_Buffer1 = 2;
								}
								
								if(angleX > 0){
									wayPoints.Add(wayPoints[value1]+new Int3(angleX*(countAngleC+1)-v_Buffer1,0,angleZ*(countAngleC+1)));
								}else if(angleX < 0){
									wayPoints.Add(wayPoints[value1]+new Int3(angleX*(countAngleC+1)+v_Buffer1,0,angleZ*(countAngleC+1)));
									
								}else if(angleZ > 0){
									wayPoints.Add(wayPoints[value1]+new Int3(angleX*(countAngleC+1),0,angleZ*(countAngleC+1)-v_Buffer1));
									
								}else{
									wayPoints.Add(wayPoints[value1]+new Int3(angleX*(countAngleC+1),0,angleZ*(countAngleC+1)-v_Buffer1));
									
								}
								// afterRoom is cleared once both points of the pass after the room
								// have been shifted.
								if(countAngleC == 1 && afterRoom){
									afterRoom = false;
								}
								
								}
							}
						}
						// A room pass adds one more Stop, 9 cells from the anchor, and the room
						// counts as a battle in numOfBattle. The prefab is later placed two cells
						// before this Stop.
						if(field && countAngleC == 0){
							wayPoints.Add(wayPoints[value1]+new Int3(angleX*(countAngleC+3),0,angleZ*(countAngleC+3)));
							PointTag.Add("Stop");
							numOfBattle++;
							afterRoom = true;
							changeAngle2 = angleX;
						}
						
						// val1 keeps this anchor's z for the backward check in the next step and
						// the next pass.
						val1 = wayPoints[value1].z;
					}
				}
				
				// LenghtArray tracks the waypoint count after every pass.
				LenghtArray = wayPoints.Count;
			}
			Game.SetGamePlayDungeon(wayPoints, PointTag);
		}

		

		
		// Allocates 51 slots and fills slot corridorPortionParentTCounter with a new empty object
		// parented under RestoreGameplay.gameObjectDestoryEachGameT.
		corridorPortionParentT = new Transform[51];
		corridorPortionParentT[corridorPortionParentTCounter] = new GameObject().transform;
		
		corridorPortionParentT[corridorPortionParentTCounter].parent = RestoreGameplay.gameObjectDestoryEachGameT;
		
		List<Int3> tmp_wayPoints = new List<Int3>();
		// Walks the tagged path. Stop and Battle points are collected as road points. A RoomBattle
		// point is left out of the road and instead places a side room at the following point. i
		// advances only for these three tags.
		for(int i = 0;i < wayPoints.Count;){
			
			if(PointTag[i] == "Stop" || PointTag[i] == "Battle" ){
				tmp_wayPoints.Add(wayPoints[i]);
				i++;
			}else if(PointTag[i] == "RoomBattle" ){
				
				// The room is placed from the direction toward the next point, which is the Stop
				// added by the same pass. It sits 2 cells back toward the RoomBattle point on a
				// positive step and 3 cells back on a negative one.
				Int3 derectionDif = wayPoints[i+1] - wayPoints[i];
				Int3 fixPosforInt3 = new Int3(0,0,0);
				if(derectionDif.x > 0){
				
					fixPosforInt3 = new Int3(-2,0,0);
				}else if(derectionDif.x < 0){
					
					fixPosforInt3 = new Int3(3,0,0);
				}else if(derectionDif.z > 0){
					
					fixPosforInt3 = new Int3(0,0,-2);
				}else if(derectionDif.z < 0){
					
					fixPosforInt3 = new Int3(0,0,3);
				}
				
				/* ----- หา RotaY ของ Room ------ */
				float rotaY = 0;
				Vector3 fixPos = new Vector3(0,0,0);
				// Rotation follows the direction: +x gives 180°, -x gives 0°, +z gives 90°, -z
				// gives 270°. fixPos shifts half a cell across the path. Example: RoomBattle
				// (0,0,3) with next point (0,0,9) gives rotaY 90 and a room at GetWorldPos(0,0,7)
				// plus (3.111111,0,0).
				if(derectionDif.x > 0){
				
					rotaY = 180;
					fixPos = new Vector3(0,0,halfFloorWidth);
				}else if(derectionDif.x < 0){
					
					rotaY = 0;
					fixPos = new Vector3(0,0,halfFloorWidth);
				}
				if(derectionDif.z > 0){
				
					rotaY = 90;
					fixPos = new Vector3(halfFloorWidth,0,0);
				}else if(derectionDif.z < 0){
					
					rotaY = 270;
					fixPos = new Vector3(halfFloorWidth,0,0);
				}
				CreateFixedLeftRoom(wayPoints[i+1], rotaY, fixPos, fixPosforInt3);
				i++;
			}
			
			// This fires once, when i first reaches the last index, so the road points passed in
			// exclude the final waypoint. CreateEndRoad also reads the last two waypoints before
			// the adjustment below changes them.
			if(i == wayPoints.Count-1){
				CreateEndRoad(tmp_wayPoints);
			}
		}
			
		// Moves the second-to-last waypoint relative to the last one. For x travel it goes 2 cells
		// back with z aligned. For z travel its z becomes 9 below the last z. Example: (6,0,30)
		// and (6,0,36) turn the first into (6,0,27).
		Int3 endDirectionDif = wayPoints[wayPoints.Count-1] - wayPoints[wayPoints.Count-2];
		if(endDirectionDif.x > 0){
		
			wayPoints[wayPoints.Count-2] = new Int3(wayPoints[wayPoints.Count-2].x-2, wayPoints[wayPoints.Count-2].y, wayPoints[wayPoints.Count-1].z);
		}else if(endDirectionDif.x < 0){
			
			wayPoints[wayPoints.Count-2] = new Int3(wayPoints[wayPoints.Count-2].x+2, wayPoints[wayPoints.Count-2].y, wayPoints[wayPoints.Count-1].z);
		}else if(endDirectionDif.z > 0){
			
			wayPoints[wayPoints.Count-2] = new Int3(wayPoints[wayPoints.Count-2].x, wayPoints[wayPoints.Count-2].y, wayPoints[wayPoints.Count-1].z-9);
		}else if(endDirectionDif.z < 0){
			
			wayPoints[wayPoints.Count-2] = new Int3(wayPoints[wayPoints.Count-2].x, wayPoints[wayPoints.Count-2].y, wayPoints[wayPoints.Count-1].z-9);
		}
		
		// Each waypoint's cell centre at floor height: GetWorldPos plus half a cell in x and z.
		// Example: (0,0,-7) maps to (-6.888889, 8, -38.159943).
		WouldPos = new Vector3[wayPoints.Count];
		for(int k = 0;k < wayPoints.Count;k++){
			WouldPos[k] = GetWorldPos(wayPoints[k]) + new Vector3(halfFloorWidth, 0, halfFloorWidth);
		}
		
		corridorPortionParentTCounter = 1;
	}


	/// <summary>
	/// Only instantiates the camera prefab. The level geometry is built in MyStart.
	/// </summary>
	public override void Create() {
		Instantiate(cameraMove);
	}

	/// <summary>
	/// Builds a flat corridor between points on the same level and stairs where y differs. Each
	/// interior point gets a corner shaped by its previous and next neighbours.
	/// </summary>
	public void CreateRoad(List<Int3> pos){
		for(int i = 0;i < pos.Count-1;i++){
			if(pos[i].y == pos[i+1].y){
				CreateCorridor(pos[i], pos[i+1], i);
				
			}
			else{
				CreateStairs(pos[i] , pos[i+1]);
				
			}
			if(i+2 < pos.Count){
				CreateCorner (pos[i+1], pos[i], pos[i+2]);
			}
		}
	}

	/// <summary>
	/// Follows the same walk as CreateRoad, except that the last segment gets the end room instead
	/// of a corner.
	/// </summary>
	public void CreateEndRoad(List<Int3> pos){
		for(int i = 0;i < pos.Count-1;i++){
			if(pos[i].y == pos[i+1].y){
				CreateCorridor(pos[i], pos[i+1], i);
				
			}
			else{
				CreateStairs(pos[i] , pos[i+1]);
				
			}
			if(i+2 < pos.Count){
				CreateCorner (pos[i+1], pos[i], pos[i+2]);
			}else{
				/* ----- หา RotaY ของ Room ------ */
				float rotaY = 0;
				int doorPos1 = 0;
				int doorPos2 = 0;
				Vector3 fixPos = new Vector3(0,0,0);
				// The room faces along the last two entries of wayPoints, not of pos. doorPos
				// moves it off the final point by -1 or +2 cells in x, or by -1 or +1 in z.
				Int3 endDirectionDif = wayPoints[wayPoints.Count-1] - wayPoints[wayPoints.Count-2];
				if(endDirectionDif.x > 0){
					
					rotaY = 180;
					doorPos1 = -1;
					fixPos = new Vector3(0,0,halfFloorWidth);
				}else if(endDirectionDif.x < 0){
					
					rotaY = 0;
					doorPos1 = 2;
					fixPos = new Vector3(0,0,halfFloorWidth);
				}
				if(endDirectionDif.z > 0){
				
					rotaY = 90;
					doorPos2 = -1;
					fixPos = new Vector3(halfFloorWidth,0,0);
				}else if(endDirectionDif.z < 0){
					
					rotaY = 270;
					doorPos2 = 1;
					fixPos = new Vector3(halfFloorWidth,0,0);
				}
				CreateFixedFrontRoom(new Int3(pos[i+1].x+doorPos1, pos[i+1].y, pos[i+1].z+doorPos2), rotaY, fixPos);
			}
		}

	}
	
	//--------------
	//  CreateStairs (from, to)
	//--------------
	public void CreateStairs(Int3 fromPos, Int3 toPos){	
		// floorDif counts the storeys climbed and scales the total height handed to CreateStair.
		int floorDif = Mathf.Abs(fromPos.y-toPos.y);

		//corridor on x axis
		if(fromPos.x == toPos.x){
			// With equal x the stair covers the cells between the ends (|dz| - 1), three parts per
			// cell. CreateWithWall receives 3*length, a third of floorWidth, and
			// floorDif*wallHeight shared over 3*length. Example: dz 4 and one storey give 9 parts
			// of about 0.5518 height and 2.0741 width.
			int length =  Mathf.Abs(fromPos.z - toPos.z); 
			length-=1;
			Transform stairTransform = CreateStair.CreateWithWall(3*length, floorWidth, floorDif*wallHeight/(3.0f*length), floorWidth/3, wallHeight, wallTex, ceilingTex, 
			                                                       floorTex);
			stairTransform.position = GetWorldPos(fromPos)+new Vector3(-halfFloorWidth, 0, halfFloorWidth);

 
		}
		//corridor on z axis
		else{
			// Otherwise the run goes along x with the same sizes, and the stair is turned 90°
			// about Y.
			int length =  Mathf.Abs(fromPos.x - toPos.x); 
			length-=1;
			Transform stairTransform = CreateStair.CreateWithWall(3*length, floorWidth, floorDif*wallHeight/(3.0f*length), floorWidth/3.0f, wallHeight, wallTex, ceilingTex, 
			                                                               floorTex);
			stairTransform.position = GetWorldPos(fromPos)+new Vector3(halfFloorWidth, 0, halfFloorWidth);
			stairTransform.eulerAngles = new Vector3(0, 90, 0);
			
		
		}
	}
	
	//--------------
	//  CreateCorridor (from, to)
	//--------------
	public void CreateCorridor(Int3 fromPos, Int3 toPos, int check){

		// Only a strictly rising z picks the z-run. Any other pair is walked along x from the
		// smaller x, with tmp1 and tmp2 as the low and high ends.
		Int3 tmp1, tmp2;
		//corridor on x axis
		if(fromPos.z < toPos.z){
			if(fromPos.z < toPos.z){
				tmp1 = fromPos; 
				tmp2 = toPos;
			}else{
				tmp1 = toPos; 
				tmp2 = fromPos;
			}
			// Leaves out the two cells at each end, which the corner at that end floors. Example:
			// z 0 to 9 gives portions at 2..7, while a 3-cell step (0 to 3) gives none.
			for(int i = tmp1.z + 1+1 ; i < tmp2.z-1; ++i ){
				// The tag test does not depend on i. If the tag after check is RoomBattle, the
				// whole segment is skipped three cells at a time.
				if(PointTag[check+1] == "RoomBattle"){
					i+=2;
				}else{
					CreateVertCorridorPortion(new Int3(tmp1.x, tmp1.y, i));
				}
			}
		}
		//corridor on z axis
		else{
			if(fromPos.x < toPos.x){
				tmp1 = fromPos; 
				tmp2 = toPos;
			}else{
				tmp1 = toPos; 
				tmp2 = fromPos;
			}
			for(int i = tmp1.x + 1 + 1; i < tmp2.x-1 ; ++i){
				if(PointTag[check+1] == "RoomBattle"){
					i+=2;
				}else{
					CreateHoriCorridorPortion(new Int3(i, tmp1.y, tmp1.z));
				}
			}
		}
		
		
	}
	
	//--------------
	//  CreateHoriCorridorPortion (pos)
	//--------------
	public void CreateHoriCorridorPortion(Int3 pos ){
		// Portion for travel along x: walls on the front (+z) and back (-z) sides, plus floor and
		// ceiling.
		CreateFrontWall(pos);
		CreateBackWall(pos);
		CreateFloor(pos);
		CreateCeiling(pos);
	}
	
	//--------------
	//  CreateVertCorridorPortion (pos)
	//--------------
	public void CreateVertCorridorPortion(Int3 pos){
		// Portion for travel along z: walls on the left (-x) and right (+x) sides, plus floor and
		// ceiling.
		CreateLeftWall(pos);
		CreateRightWall(pos);
		CreateFloor(pos);
		CreateCeiling(pos);
	}

	//--------------
	//  CreateCorner (pos, front, back, left, right)
	//--------------
	public void CreateCorner(Int3 pos, bool haveFront = false, bool haveBack = false, bool haveLeft = false, bool haveRight = false){
		// A true flag closes that side with a wall. Two walls that meet get a concave piece, and
		// two open sides get a convex piece. A wall beside an open side continues one cell toward
		// it. Example with front and left closed: a front-left concave piece, a back-right convex
		// piece, a front wall at x+1, and a left wall at z-1.
		CreateCeiling(pos);
		CreateFloor(pos);
		if(haveFront){
			CreateFrontWall(pos);
		}
		if(haveBack){
			CreateBackWall(pos);
		}
		if(haveLeft){
			CreateLeftWall(pos);
		}
		if(haveRight){
			CreateRightWall(pos);
		}

		//concave corner
		if(haveFront && haveRight){
			CreateFrontRightConcave(pos);
		}
		if(haveFront && haveLeft){
			CreateFrontLeftConcave(pos);
		}
		if(haveBack && haveRight){
			CreateBackRightConcave(pos);
		}
		if(haveBack && haveLeft){
			CreateBackLeftConcave(pos);
		}
		//convex corner
		if(!haveFront && !haveRight){
			CreateFrontRightConvex(pos);
		}
		if(!haveFront && !haveLeft){
			CreateFrontLeftConvex(pos);
		}
		if(!haveBack && !haveRight){
			CreateBackRightConvex(pos);
		}
		if(!haveBack && !haveLeft){
			CreateBackLeftConvex(pos);
		}
		
		//hori
		if(haveFront && !haveRight){
			CreateFrontWall(new Int3(pos.x+1, pos.y, pos.z));
		}
		if(haveFront && !haveLeft){
			CreateFrontWall(new Int3(pos.x-1, pos.y, pos.z));
		}
		if(haveBack && !haveRight){
			CreateBackWall(new Int3(pos.x+1, pos.y, pos.z));
		}
		if(haveBack && !haveLeft){
			CreateBackWall(new Int3(pos.x-1, pos.y, pos.z));
		}
		//vert
		if(haveRight && !haveFront){
			CreateRightWall(new Int3(pos.x, pos.y, pos.z+1));
		}
		if(haveRight && !haveBack){
			CreateRightWall(new Int3(pos.x, pos.y, pos.z-1));
		}
		if(haveLeft && !haveFront){
			CreateLeftWall(new Int3(pos.x, pos.y, pos.z+1));
		}
		if(haveLeft && !haveBack){
			CreateLeftWall(new Int3(pos.x, pos.y, pos.z-1));
		}
		
		// Each open side also gets floor and ceiling on its neighbouring cell, so the corridor
		// cell next to a bend is covered here.
		if(!haveFront){
			CreateFloor(new Int3(pos.x, pos.y, pos.z+1));
			CreateCeiling(new Int3(pos.x, pos.y, pos.z+1));
		}
		if(!haveBack){
			CreateFloor(new Int3(pos.x, pos.y, pos.z-1));
			CreateCeiling(new Int3(pos.x, pos.y, pos.z-1));
		}
		if(!haveRight){
			CreateFloor(new Int3(pos.x+1, pos.y, pos.z));
			CreateCeiling(new Int3(pos.x+1, pos.y, pos.z));
		}
		if(!haveLeft){
			CreateFloor(new Int3(pos.x-1, pos.y, pos.z));
			CreateCeiling(new Int3(pos.x-1, pos.y, pos.z));
		}
		
		int counter = 0;
		if(haveFront){
			counter++;
		}
		if(haveBack){
			counter++;
		}
		if(haveLeft){
			counter++;
		}
		if(haveRight){
			counter++;
		}

	}
	
	//--------------
	//  Basic Wall
	//--------------
	public void CreateFrontWall(Int3 pos){
		// Walls anchor at the cell corner that matches their turn: left at (x,z) and 0°, front at
		// (x,z+1) and 90°, right at (x+1,z+1) and 180°, back at (x+1,z) and 270°. The corner steps
		// round the cell as the angle grows.
		GameObject thisGO = Instantiate(largeWall, GetWorldPos(pos.x, pos.y, pos.z+1), Quaternion.Euler(0, 90, 0)) as GameObject;
		ProcessNewlyCreatedGO(thisGO);
	}
	public void CreateBackWall(Int3 pos){
		GameObject thisGO = Instantiate(largeWall, GetWorldPos(pos.x+1, pos.y, pos.z), Quaternion.Euler(0, 270, 0)) as GameObject;
		ProcessNewlyCreatedGO(thisGO);
	}
	public void CreateLeftWall(Int3 pos){
		GameObject thisGO = Instantiate(largeWall, GetWorldPos(pos), Quaternion.identity) as GameObject;
		ProcessNewlyCreatedGO(thisGO);
	}
	public void CreateRightWall(Int3 pos){
		GameObject thisGO = Instantiate(largeWall, GetWorldPos(pos.x+1, pos.y, pos.z+1), Quaternion.Euler(0, 180, 0)) as GameObject;
		ProcessNewlyCreatedGO(thisGO);
	}
	public void CreateFloor(Int3 pos){
		GameObject thisGO = Instantiate(floor, GetWorldPos(pos.x+1, pos.y, pos.z), Quaternion.identity) as GameObject;
		ProcessNewlyCreatedGO(thisGO);
	}
	public void CreateCeiling(Int3 pos){
		// The 180° turn about X mirrors z, so the ceiling is anchored one cell further in z than
		// the floor and lifted by wallHeight to cover the same cell.
		GameObject thisGO = Instantiate(ceiling, GetWorldPos(pos.x+1, pos.y, pos.z+1)+new Vector3(0, wallHeight, 0), Quaternion.Euler(180, 0, 0)) as GameObject;
		ProcessNewlyCreatedGO(thisGO);
	}
	
	//--------------
	//  Concave Corner
	//--------------
	public void CreateFrontLeftConcave(Int3 pos){
		// Corner pieces use the same corner-and-angle pairs as the walls, with -90° equal to 270°.
		// Each piece therefore sits at the cell corner between its two sides.
		GameObject thisGO = Instantiate(concaveCorner, GetWorldPos(pos.x, pos.y, pos.z+1), Quaternion.Euler(0, 90, 0)) as GameObject;
		ProcessNewlyCreatedGO(thisGO);
	}
	
	public void CreateFrontRightConcave(Int3 pos){
		GameObject thisGO = Instantiate(concaveCorner, GetWorldPos(pos.x+1, pos.y, pos.z+1), Quaternion.Euler(0, 180, 0)) as GameObject;
		ProcessNewlyCreatedGO(thisGO);
	}
	
	public void CreateBackRightConcave(Int3 pos){
		GameObject thisGO = Instantiate(concaveCorner, GetWorldPos(pos.x+1, pos.y, pos.z), Quaternion.Euler(0, -90, 0)) as GameObject;
		ProcessNewlyCreatedGO(thisGO);
	}
	
	public void CreateBackLeftConcave(Int3 pos){
		GameObject thisGO = Instantiate(concaveCorner, GetWorldPos(pos.x, pos.y, pos.z), Quaternion.identity) as GameObject;
		ProcessNewlyCreatedGO(thisGO);
	}

	//--------------
	//  Convex Corner
	//--------------
	public void CreateFrontLeftConvex(Int3 pos){
		// Convex pieces use the same corner-and-angle pairs as the concave ones.
		GameObject thisGO = Instantiate(convexCorner, GetWorldPos(pos.x, pos.y, pos.z+1), Quaternion.Euler(0, 90, 0)) as GameObject;
		ProcessNewlyCreatedGO(thisGO);
	}

	public void CreateFrontRightConvex(Int3 pos){
		GameObject thisGO = Instantiate(convexCorner, GetWorldPos(pos.x+1, pos.y, pos.z+1), Quaternion.Euler(0, 180, 0)) as GameObject;
		ProcessNewlyCreatedGO(thisGO);
	}
	
	public void CreateBackRightConvex(Int3 pos){
		GameObject thisGO = Instantiate(convexCorner, GetWorldPos(pos.x+1, pos.y, pos.z), Quaternion.Euler(0, -90, 0)) as GameObject;
		ProcessNewlyCreatedGO(thisGO);
	}
	
	public void CreateBackLeftConvex(Int3 pos){
		GameObject thisGO = Instantiate(convexCorner, GetWorldPos(pos.x, pos.y, pos.z), Quaternion.identity) as GameObject;
		ProcessNewlyCreatedGO(thisGO);
	}

	/// <summary>
	/// Lays floor and ceiling over horiSize × vertSize cells, with x advancing by i and z by j from
	/// roomStartPos.
	/// </summary>
	public void CreateRoom(Int3 roomStartPos, int horiSize, int vertSize, Int3 door1Pos, Int3 door2Pos = null ){
		for(int j = 0; j < vertSize; ++j){
			for(int i = 0; i < horiSize; ++i){
				CreateFloor(new Int3(roomStartPos.x+i, roomStartPos.y, roomStartPos.z+j));
				CreateCeiling(new Int3(roomStartPos.x+i, roomStartPos.y, roomStartPos.z+j));
			}
		}

		//left and right side
		for(int j = 0; j < vertSize; ++j){
			
		}
		//front and back side
		for(int i = 0; i < horiSize; ++i){
			
		}
	}


	// create Fulll Follor Small Room
	//Creare Room at CornerStone

	public void CreateFixedLeftRoom(Int3 pos, float rotaY, Vector3 fixPos, Int3 fixPosforInt3){
		// Places fixedRoom2 at pos shifted first by whole cells (fixPosforInt3) and then by a
		// world offset (fixPos), and records it in roomWay.
		GameObject thisGO = Instantiate(fixedRoom2, GetWorldPos(pos.x+fixPosforInt3.x, pos.y+fixPosforInt3.y, pos.z+fixPosforInt3.z)+fixPos, Quaternion.Euler(0, rotaY, 0)) as GameObject;
		roomWay.Add(thisGO);
		ProcessNewlyCreatedGO(thisGO);
	}
	
	public void CreateFixedFrontRoom(Int3 pos, float rotaY, Vector3 fixPos){
		// Places fixedRoom at pos plus a world offset, with no cell shift, and records it in
		// roomWay.
		GameObject thisGO = Instantiate(fixedRoom, GetWorldPos(pos)+fixPos, Quaternion.Euler(0, rotaY, 0)) as GameObject;
		roomWay.Add(thisGO);
		ProcessNewlyCreatedGO(thisGO);
	}

	//--------------
	//  CreateCorner2 (pos,pos,pos)
	//    For Check Direction
	//--------------
	public void CreateCorner(Int3 pos, Int3 toPos1, Int3 toPos2){
		// Starts with all four sides walled and opens the side facing each neighbour. A neighbour
		// with the same x opens back if its z is lower, otherwise front. A lower x opens left and
		// a higher x opens right. Example: pos (3,0,6) with neighbours (3,0,3) and (6,0,6) opens
		// back and right.
		bool haveFront = true;
		bool haveBack = true;
		bool haveLeft = true;
		bool haveRight = true;
		if(pos.x == toPos1.x){
			if(toPos1.z < pos.z){
				haveBack = false;
			}else{
				haveFront = false;
			}
		}
		else if(toPos1.x < pos.x)
			haveLeft = false;
		else
			haveRight = false;
		
		if(pos.x == toPos2.x){
			if(toPos2.z < pos.z){
				haveBack = false;
			}else{
				haveFront = false;
			}
		}
		else if(toPos2.x < pos.x)
			haveLeft = false;
		else
			haveRight = false;

		//on same plane
		
		CreateCorner(pos, haveFront, haveBack, haveLeft, haveRight);
	}
		
	//--------------
	//  CreateDoor (fromPos, toPos)
	//--------------
	public void CreateDoor(Int3 fromPos, Int3 toPos){
		
	}
	
	public void findRotation(float rotaYReturn, int xReturn, int zReturn, Int3 point1, Int3 point2, Vector3 fixPosReturn){
		float rotaY = 0;
		int x = 0;
		int z = 0;
		Vector3 fixPos = new Vector3(0,0,0);
		// Maps the direction from point2 to point1 to the same rotation, door offset and half-cell
		// shift that CreateEndRoad works out for the end room. A z component overrides an x one.
		Int3 directionDif = point1 - point2;
		if(directionDif.x > 0){
		
			rotaY = 180;
			x = -1;
			fixPos = new Vector3(0, 0, halfFloorWidth);
		}else if(directionDif.x < 0){
			
			rotaY = 0;
			x = 2;
			fixPos = new Vector3(0, 0, halfFloorWidth);
		}
		if(directionDif.z > 0){
		
			rotaY = 90;
			z = -1;
			fixPos = new Vector3(halfFloorWidth, 0, 0);
		}else if(directionDif.z < 0){
			
			rotaY = 270;
			z = 1;
			fixPos = new Vector3(halfFloorWidth, 0, 0);
		}
		rotaYReturn = rotaY;
		xReturn = x;
		zReturn = z;
		fixPosReturn = fixPos;
	}

	//--------------
	//  public static GetWorldPos (x, y, z) || (pos)
	//--------------
	public static Vector3 GetWorldPos(int x, int y, int z){
		// Maps a cell to world space: indices times floorWidth for x and z and wallHeight for y,
		// plus the fixed origin (-10, 8, 2.2845). Example: (1,0,2) gives (-3.777778, 8,
		// 14.728944).
		return new Vector3(x*floorWidth, y*wallHeight, z*floorWidth) + new Vector3(-10,8.0f,2.2845f);
	}
	public static Vector3 GetWorldPos(Int3 pos){
		return new Vector3(pos.x*floorWidth, pos.y*wallHeight, pos.z*floorWidth) + new Vector3(-10,8.0f,2.2845f);
	}
	public static Vector3 GetWorldPos(Float3 pos){
		return new Vector3(pos.x*floorWidth, pos.y*wallHeight, pos.z*floorWidth) + new Vector3(-10, 8.0f, 2.2845f);
	}
	
	/// <summary>
	/// Uses the same mapping raised half a storey, so y 0 gives 10.483018.
	/// </summary>
	public static Vector3 GetWorldPos_MiddleY(float x, float y, float z){
		return new Vector3(x*floorWidth, y*wallHeight+wallHeight/2, z*floorWidth) + new Vector3(-10,8.0f,2.2845f);
	}
	public static Vector3 GetWorldPos_MiddleY(Float3 pos){
		return new Vector3(pos.x*floorWidth, pos.y*wallHeight+wallHeight/2, pos.z*floorWidth) + new Vector3(-10, 8.0f, 2.2845f);
	}
}
