/*
 * Fades the alpha of the puzzle gems' shared material between 1 and 0.3 over 0.3 seconds, to
 * darken or lighten the board. Darken requests count down in _darkenCounter, and a lighten takes
 * effect only once it balances them. Every static entry point relies on instance, which Awake
 * sets.
 */
using UnityEngine;
using System.Collections;

public class InactivatePuzzle : JO {
	static int _darkenCounter = 0;
	public static float timeLeft = 0;
	static bool _isDarkening = false;
	
	static float _toDarkVelocity;
	static float _toLightVelocity;
	
	public static InactivatePuzzle instance;
	
	
	void Awake () {
		
		enabled = false;
		
		// A rate of -0.7/0.3 ≈ -2.33 alpha per second takes alpha from 1 to 0.3 within the 0.3 s
		// window.
		_toDarkVelocity = -0.7f / 0.3f;
		_toLightVelocity = 0.7f / 0.3f;
		
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
		timeLeft -= Time.deltaTime;
		if(_isDarkening){
			if(timeLeft > 0){
				// Changing sharedMaterial changes every renderer that uses this material, not only
				// gem 0.
				Puzzle.puzzleGems[0].myR.sharedMaterial.color += new Color(0,0,0, _toDarkVelocity * Time.deltaTime);
			}
			else{
				
				enabled = false;
				// Snapping to the end value removes any overshoot left by the per-frame steps.
				Puzzle.puzzleGems[0].myR.sharedMaterial.color = new Color(1, 1, 1, 0.3f);
			}
		}
		else{
			if(timeLeft > 0){
				Puzzle.puzzleGems[0].myR.sharedMaterial.color += new Color(0,0,0, _toLightVelocity * Time.deltaTime);
			}
			else{
				
				enabled = false;
				Puzzle.puzzleGems[0].myR.sharedMaterial.color = new Color(1,1,1, 1);
			}
		}
	}
	
	//since in some places allows to have multiple 
	public static void StartDarkenWithCount(){
		
		// Only the request made at 0 starts a fade. Later calls only push the counter lower, so
		// two calls leave it at -2.
		if(_darkenCounter == 0){
			timeLeft = 0.3f;
			_isDarkening = true;
			instance.enabled = true;
		}
		_darkenCounter --;
	}
	
	public static void StartDarken(){
		
		if(_darkenCounter == 0){
			haveDarkenWithoutCount = true;
			
			_darkenCounter --;
			timeLeft = 0.3f;
			_isDarkening = true;
			instance.enabled = true;
			
			// The rate is scaled from the current alpha, so a darken that starts partway through a
			// fade still reaches 0.3 in 0.3 s.
			_toDarkVelocity = -Mathf.Abs(Puzzle.puzzleGems[0].myR.sharedMaterial.color.a - 0.3f) / 0.3f;
		}
	}
	
	static bool haveDarkenWithoutCount = false;
	public static void StartLighten(){
		// Trace: two counted darkens (-2) need two calls, because the first only raises the
		// counter to -1. After StartDarken (-1, flag set) a single call lightens, and the flag
		// still allows it at -2.
		if(_darkenCounter == -1 || (haveDarkenWithoutCount && _darkenCounter >= -2)){
			
			haveDarkenWithoutCount = false;
			
			_darkenCounter = 0;
			timeLeft = 0.3f;
			_isDarkening = false;
			instance.enabled = true;
			
			_toLightVelocity = Mathf.Abs(0.7f) / 0.3f;
		} 
		
		// After the reset to 0, the increment gives 1, which is clamped back to 0.
		_darkenCounter ++;
		if(_darkenCounter > 0){
			_darkenCounter = 0;					//Just in case some one multiple this
		}
	}
	
	//no need to worry about count become negative
	public static void ForceStartLighten(){
		haveDarkenWithoutCount = false;
		_darkenCounter = 0;
		timeLeft = 0.3f;
		_isDarkening = false;
		instance.enabled = true;
		_toLightVelocity = Mathf.Abs(0.7f) / 0.3f;
		_darkenCounter = 0;
	}
	
	//delay a bit then force start lighten
	public static IEnumerator ForceStartLightenLater(){
		// Two zero-length waits put the lighten off by at least two frames.
		yield return new WaitForSeconds(0);
		yield return new WaitForSeconds(0);
		ForceStartLighten();
	}
}
