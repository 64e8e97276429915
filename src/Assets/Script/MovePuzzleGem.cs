/*
 * Drops a batch of gems straight down to their targets, speeding up for the first half of each
 * drop and slowing for the rest. Callers fill the first posCounter entries of the parallel arrays
 * and then enable the component. OnEnable works out each half distance, and Update removes each
 * finished entry by swapping in the last one. When the batch empties, it disables itself and runs
 * Puzzle.detect unless checkDetectWhenFinish was cleared.
 */
using UnityEngine;

public class MovePuzzleGem : JO {
	
	public static int posCounter;
	public static Transform[] 	gem = new Transform[30];
	public static Vector3[] 	targetPos = new Vector3[30];
	public static float[] 		halfDistance =		new float[30];
	public static float[] 		velocityLastFrame = new float[30];
	public static float[] 		travelledDistance = new float[30];
	static float[]				timePassed = new float[30];
	
	public static float acceleration;
	
	static float tmpDistance;
	public static MovePuzzleGem instance;
	
	public static bool checkDetectWhenFinish = true;
	
	void Awake(){
		Puzzle.movePuzzleGem = this;
		acceleration = 5;
	}
	
	void OnEnable(){
		for(i = 0; i < posCounter; i++){
			// Only downward drops are handled. For example, going from y=5 to y=1 gives
			// halfDistance 2.
			halfDistance[i] = (gem[i].position.y -  targetPos[i].y)/2;
			
			velocityLastFrame[i] = 0;
			travelledDistance[i] = 0;
			timePassed[i] = 0;
		}
	}
	
	
	
	// Update is called once per frame
	void Update () {
		for(i = 0; i < posCounter; i ++){
			if(gem[i].position.y > 	targetPos[i].y ){
				timePassed[i] += Time.deltaTime;
				
				if(travelledDistance[i] <= halfDistance[i]	){	//accelerate
					// Velocity grows by acceleration times the time spent in this phase, so speed
					// rises faster each frame.
					velocityLastFrame[i] += (acceleration * timePassed[i]);
					tmpDistance = velocityLastFrame[i] * Time.deltaTime;
					travelledDistance[i] += tmpDistance;
					
					if(travelledDistance[i] >= halfDistance[i]){
						// Resetting timePassed makes the slowdown start gently from the peak
						// speed.
						timePassed[i] = 0;
					}
				}
				else{									//reduce
					// travelledDistance is no longer updated here, so once past halfway the entry
					// stays in this branch.
					velocityLastFrame[i] -= (acceleration * timePassed[i]);
					tmpDistance = velocityLastFrame[i] * Time.deltaTime;
					
					// A minimum step of 0.05 per frame keeps the gem moving even when velocity
					// falls to zero or below.
					if(tmpDistance <= 0.05f){
						tmpDistance = 0.05f;
					}
				}
				
				gem[i].position = new Vector3(gem[i].position.x, gem[i].position.y - tmpDistance, gem[i].position.z);
				
				if(gem[i].position.y < targetPos[i].y){
					gem[i].position = targetPos[i];
					posCounter --;
					
					// Swap-remove: the last active entry moves into slot i, and i-- makes the loop
					// handle it this frame.
					gem[i] = gem[posCounter];
					targetPos[i] = targetPos[posCounter];
					
					halfDistance[i] = halfDistance[posCounter];
					velocityLastFrame[i] = velocityLastFrame[posCounter];
					travelledDistance[i] = travelledDistance[posCounter];
					
					timePassed[i] = timePassed[posCounter];
				
					i --;
				}
			}
			else{
				// A gem already at or below its target is snapped to it and removed in the same
				// way.
				gem[i].position = targetPos[i];
				
				posCounter --;
					
				gem[i] = gem[posCounter];
				targetPos[i] = targetPos[posCounter];
				
				halfDistance[i] = halfDistance[posCounter];
				velocityLastFrame[i] = velocityLastFrame[posCounter];
				travelledDistance[i] = travelledDistance[posCounter];
				
				timePassed[i] = timePassed[posCounter];
			
				i --;
				
			}
		}
		
		if(posCounter == 0){
			enabled = false;
			if(checkDetectWhenFinish){
				Puzzle.detect();			
			}else{
				// A cleared flag skips detection for one batch only. It is then set again, and
				// acceleration is reset to 5.
				checkDetectWhenFinish = true;
				
				acceleration = 5;
			}
		}
	}
}
