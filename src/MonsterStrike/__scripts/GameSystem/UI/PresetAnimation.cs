/*
 * Drives looping UI animations through iTween and a shared z value that Update advances. Setup
 * must run first. It stores the instance that the static enable and material accessors read,
 * empties the TextToggle registry, starts the four colored text presets on the assigned TextMesh
 * fields, and starts the shared loops in _LoopAnimation. The nested helpers let other code start
 * and stop effects on single objects. TextToggle keeps a static list that the third shared loop
 * walks on every tween update to swap and fade the registered texts. Stopping an effect means
 * iTween.Stop on the object and then setting a final color.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PresetAnimation : MonoBehaviour
{		
	/// <summary>
	/// Set only in Setup; every static accessor below dereferences it, so using them before Setup
	/// throws.
	/// </summary>
	private static PresetAnimation _instance;
	
	/// <summary>
	/// Only z changes: each tick rebuilds the vector with x and y at zero and z raised by 20.
	/// </summary>
	public static Vector3 selectedAura_V3 = Vector3.zero;
	public static bool   enable {
		set {
			_instance.gameObject.SetActive (value);
		}
	}
	
	/// <summary>
	/// Unity's renderer.material gives back this renderer's own material instance, so changes made
	/// through these accessors affect only that text mesh.
	/// </summary>
	public static Material heartBeatText_M {
		get {
			return _instance.heartBeatText_TM.renderer.material;
		}
	}
	
	public static Material redBeatText_M {
		get {
			return _instance.redBeatText_TM.renderer.material;
		}
	}

	public static Material greenBeatText_M {
		get {
			return _instance.greenBeatText_TM.renderer.material;
		}
	}
	
	public static Material blueYellowBeatText_M {
		get {
			return _instance.blueYellowBeatText_TM.renderer.material;
		}
	}
	
	private bool _enable = false;
	
	public TextMesh heartBeatText_TM;
	public TextMesh redBeatText_TM;
	public TextMesh greenBeatText_TM;
	public TextMesh blueYellowBeatText_TM;
	
	private int    selectedUpdateCursor = 0;
	/// <summary>
	/// Ticks per second for selectedAura_V3; at the default 20, z gains about 400 per second.
	/// </summary>
	public int     updatePerSecond      = 20;
	
	#region LifeCycle
	
	void Update()
	{	
		// Parity of whole elapsed ticks: with 20 per second, t=0.12 gives 2.4, then 2, then 0, and
		// t=0.15 gives 3, then 1, so the cursor flips once per tick.
		int updateCursor = (int)(Time.timeSinceLevelLoad * updatePerSecond) % 2;
		
		// Advances once per observed flip, so a long frame that skips an even number of ticks adds
		// nothing, and nothing advances while timeScale is 0.
		if (Time.timeScale > 0 && selectedUpdateCursor != updateCursor) {
			selectedAura_V3 = new Vector3 (0.0f, 0.0f, selectedAura_V3.z + 20.0f);
			selectedUpdateCursor = updateCursor;
		}
	}
	
	#endregion
	
	#region Public Methods
	
	public Material trueColorAdditveMaterial;
	public Material trueColorAlphaFadeMaterial;
	
	void _LoopAnimation ()
	{
		// Additive material alpha swings between 0 and 0.2, one leg every 0.7 s.
		iTween.ValueTo (gameObject, iTween.Hash (
			"from",       0.0f,
			"to",         1.0f,
	        "time",       0.7f,
			"looptype",   "pingPong",
			"onupdate",   (Action<object>) delegate (object i) {
				var alpha = (float) i;
				trueColorAdditveMaterial.color = new Color(1,1,1,alpha * 0.2f);
		})	
		);
		
		// Runs from 2.0 down to 0.3 but applies only values in [0,1], so the alpha stays at its
		// last value near 1 while the tween is above 1 and fades only between 1.0 and 0.3.
		iTween.ValueTo (gameObject, iTween.Hash (
			"from",       2.0f,
			"to",         0.3f,
			"time",       0.6f,
			"looptype",   "pingPong",
			"onupdate",   (Action<object>) delegate (object i) {
			if ((float)i >= 0 && (float)i <=1) {
				trueColorAlphaFadeMaterial.color = new Color(1,1,1,(float)i);
			}
		})	
		);
		
		// The sign picks which text shows and the magnitude, capped at 1, is the alpha, so each
		// swap fades out through zero and back in: at -2 textA is opaque, at 0.5 textB is at half
		// alpha.
		iTween.ValueTo (gameObject, iTween.Hash (
			"from",       (float)-3,
			"to",         (float)3,
			"time",       (float)2,
			"looptype",   "pingPong",
			"onupdate",   (Action<object>) delegate (object i) {
				var alpha = Mathf.Abs ((float)i);
				var count = 0;
				// Loops over a copy, so the live list that TextToggle.Start and Stop change is
				// never enumerated here.
				var temporarySamples = new List<TextToggle.Sample>(TextToggle.samples);
				foreach (var sample in temporarySamples) {
					// Entries with a null target are skipped but stay in the list.
					if (sample.textContentObject != null){
						if ((float)i < 0 ) {
							sample.textContentObject.Text = sample.textA; 
						} else {
							sample.textContentObject.Text = sample.textB; 
						}
						sample.textContentObject.renderer.material.color = new Color(1,1,1,alpha > 1 ? 1 : alpha);
					}
					count ++;
				}
		})	
		);
	}
	
	/// <summary>
	/// Replacing samples drops any toggles registered before this call.
	/// </summary>
	public void Setup ()
	{
		_instance = this;
		
		TextToggle.samples = new List<TextToggle.Sample> ();
		
		// The preset objects are not kept; their tweens live on each TextMesh's GameObject.
		new PresetAnimation.HeartBeatText (heartBeatText_TM);
		new PresetAnimation.RedBeatText (redBeatText_TM);
		new PresetAnimation.GreenBeatText (greenBeatText_TM);
		new PresetAnimation.BlueYellowBeatText (blueYellowBeatText_TM);
		
		_LoopAnimation ();
	}
	
	/// <summary>
	/// Changes the font only when Boot_Prefab_Library has a special font; otherwise the mesh keeps
	/// its own. sharedMaterial is set along with the font so the glyphs draw with the new font's
	/// material.
	/// </summary>
	public static void ChangeFont (TextMesh tm)
	{	
		if (Boot_Prefab_Library.instance.font_Special != null) {
			tm.font = Boot_Prefab_Library.instance.font_Special;
			tm.renderer.sharedMaterial = Boot_Prefab_Library.instance.font_Special.material; 
		} 
	}
	
	#endregion
	
	#region Presets
	
	public class RedBeatText
	{
		public RedBeatText (TextMesh textMesh) 
		{	
			PresetAnimation.ChangeFont (textMesh);
			iTween.ValueTo (textMesh.gameObject, iTween.Hash (
				"from",       (float)1,
				"to",         (float)-0, 
				"time",       (float)(0.8f),
				"looptype",   iTween.LoopType.pingPong,
				"onupdate",   (Action<object>) delegate (object i) {
					float alpha = (float)i;
					// Clamped to 0.3–1 and written to green and blue, so the text cycles between
					// white and red: a value of 0.1 gives (1, 0.3, 0.3).
					if (alpha < 0.3f) {
						alpha = 0.3f;
					} else if (alpha > 1) {
						alpha = 1;
					}
					textMesh.renderer.material.color = new Color(1, alpha, alpha, 1);
				} 
			));
		}
	}
	
	public class GreenBeatText
	{
		public GreenBeatText (TextMesh textMesh) 
		{
			PresetAnimation.ChangeFont (textMesh);
			iTween.ValueTo (textMesh.gameObject, iTween.Hash (
				"from",       (float) -0,
				"to",         (float)1, 
				"time",       (float)(0.8f),
				"looptype",   iTween.LoopType.pingPong,
				"onupdate",   (Action<object>) delegate (object i) {
					float alpha = (float)i;
					// Same clamp as RedBeatText, applied to red and blue, so the text cycles
					// between white and green.
					if (alpha < 0.3f) {
						alpha = 0.3f;
					} else if (alpha > 1) {
						alpha = 1;
					}
					textMesh.renderer.material.color = new Color(alpha, 1, alpha, 1);
			}));
		}
	}
	
	public class BlueYellowBeatText
	{		
		public BlueYellowBeatText(TextMesh textMesh) 
		{
			PresetAnimation.ChangeFont (textMesh);
			// Tweens the whole color between pale yellow (1,1,0.4) and white, one leg every 0.4 s.
			iTween.ValueTo (textMesh.gameObject, iTween.Hash (
				"from",       new Color (1,1,0.4f),
				"to",         new Color (1,1,1), 
				"time",       (float)0.4f,
				"looptype",   iTween.LoopType.pingPong, 
				"onupdate",   (Action<object>) delegate (object i) {
					textMesh.renderer.material.color = (Color)i;	
			}));
		}
	}
	
	public class HeartBeatText
	{
		public TextMesh heartBeatText_TM;
		
		public HeartBeatText(TextMesh heartBeatText_TM) 
		{
			PresetAnimation.ChangeFont (heartBeatText_TM);
			iTween.ValueTo (heartBeatText_TM.gameObject, iTween.Hash (
				"from",       (float)3,
				"to",         (float)-1,
				"time",       (float)1,
				"looptype",   "pingPong",
				"onupdate",   (Action<object>) delegate (object i) {	
					// Runs from 3 to -1 and is clamped to [0,1], so the text stays opaque while
					// the value is above 1, fades between 1 and 0, and stays invisible below 0.
					float alpha = (float)i <= 0 ? 0 : (float)i >= 1 ? 1 : (float)i;
					heartBeatText_TM.renderer.material.color = new Color(1,1,1, alpha);
			}));
		}
	}
	
	#endregion
	
	#region Non_Preset
	
	public class TextColorChange
	{		
		public static void Start (TextContent textContentObject, Color colorFrom, Color colorTo)
		{	
			// Stops every iTween on the object first, so a repeat call replaces the color loop
			// instead of adding a second one.
			iTween.Stop (textContentObject.gameObject);
			iTween.ValueTo (
				textContentObject.gameObject, iTween.Hash (
				"from",       colorFrom,
				"to",         colorTo, 
				"time",       0.8f,
				"looptype",   "pingPong",
				"onupdate",   (Action<object>) delegate (object color) {
					// Skips updates once the target compares as null.
					if (textContentObject != null) {
						textContentObject.textmesh.renderer.material.color = (Color)color;		
					}
			}));
		}
		
		public static void Stop (TextContent textContentObject)
		{
			iTween.Stop (textContentObject.gameObject);
		}
		
		/// <summary>
		/// Sets a resting color after stopping the loop.
		/// </summary>
		public static void Stop (TextContent textContentObject, Color color)
		{
			iTween.Stop (textContentObject.gameObject);
			textContentObject.textmesh.renderer.material.color = color;
		}
	}
	
	public class TextToggle {
		/// <summary>
		/// One registered toggle: the target, the text shown in the negative phase of the shared
		/// loop (textA), and the text shown in the non-negative phase (textB).
		/// </summary>
		public class Sample {
			public TextContent textContentObject;
			public string      textA;
			public string      textB;
			
			public Sample (TextContent textContentObject, string textA, string textB) {
				this.textContentObject = textContentObject;
				this.textA = textA;
				this.textB = textB;
			}
		}
		/// <summary>
		/// Walked by the third loop in _LoopAnimation; Setup replaces it with an empty list.
		/// </summary>
		public static List<Sample> samples = new List<Sample> ();
		
		public static void Start (TextContent textContentObject, string textA, string textB)
		{
			// Replaces only the first entry for this target and appends otherwise, so repeated
			// Start calls keep one entry per target.
			var isSet = false;
			for (var i = 0; i < samples.Count; i ++) {
				if (!isSet && samples[i].textContentObject == textContentObject) {
					samples [i] = new Sample (textContentObject, textA, textB);
					isSet = true;
				}
			}
			
			if (!isSet) {
				samples.Add (new Sample (textContentObject, textA, textB));
			}
		}
		
		public static void Stop (TextContent textContentObject, string textA = "")
		{
			// Resets and removes only the first matching entry; returning right after Remove keeps
			// the foreach from going on over the changed list.
			foreach (var sample in samples) {
				if (sample.textContentObject == textContentObject) {
					// Shows textA, which is empty by default, and restores opaque white.
					sample.textContentObject.Text = textA;
					sample.textContentObject.renderer.material.color = new Color(1,1,1,1);
					samples.Remove (sample);
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Alpha pulse for tk2d sprites or plain renderers, on the same 2.0 to 0.3 curve as the second
	/// loop in _LoopAnimation.
	/// </summary>
	public class HeartBeat
	{
		public static void Start (tk2dSprite sprite)
		{
			_Start (sprite.gameObject, delegate(float alpha) {
				if (sprite != null) {
					sprite.color = new Color (1, 1, 1, alpha);
				}
			});
		}
		
		public static void Stop (tk2dSprite sprite)
		{
			_Stop(sprite.gameObject);
			// Restores full opacity once the pulse is stopped.
			sprite.color = new Color (1, 1, 1, 1);
		}
		
		public static void Start (GameObject gameobject)
		{
			_Start (gameobject, delegate(float alpha) {
				if (gameobject != null) {
					gameobject.renderer.material.color = new Color (1, 1, 1, alpha);
				}
			});
		}
		
		public static void Stop (GameObject gameobject)
		{
			_Stop (gameobject);
			gameobject.renderer.material.color = new Color (1, 1, 1, 1);
		}
		
		public static void _Stop (GameObject gameobject)
		{
			iTween.Stop (gameobject);
		}
		
		private static void _Start (GameObject gameobject, System.Action<float> onChange)
		{
			// Stops all iTweens on the object first, so a second Start does not stack pulses.
			iTween.Stop (gameobject);
			iTween.ValueTo (
				gameobject, iTween.Hash (
					"from",     2.0f,
					"to",       0.3f,
					"time",     0.6f,
					"looptype", "pingPong",
					"onupdate", (Action<object>)delegate(object i) {								
						// Values above 1 are dropped, so onChange gets only the fading part of
						// each leg.
						if ((float)i >= 0 && (float)i <= 1) {						
							onChange ((float)i);
						}
					})	
			);
		}
	}

	#endregion
}
