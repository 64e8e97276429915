/*
 * Awake copies the inspector-assigned textures and transform into static fields for global access;
 * the border copy covers indices 1 to 5 only, leaving index 0 unset.
 */
using UnityEngine;

public class PrefabFactory : MonoBehaviour {
	public static Texture[] borderTexture = new Texture[6];
	public Texture[] borderTextureI;
	
	public static Texture starTexture;
	public Texture starTextureI;
	
	public static Transform rareIndicatorT;
	public Transform rareIndicatorTI;
	
	void Awake () {
		starTexture = starTextureI;
		for (int i = 1; i < 6; i++)
			borderTexture[i] = borderTextureI[i];
		rareIndicatorT = rareIndicatorTI;
	}
}
