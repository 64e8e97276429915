/*
 * Cycles a mesh through UV sets: each UpdateUV call accumulates time and, once the current entry's
 * wait passes, shows the next uvArray entry, wrapping to zero.
 */
using UnityEngine;

public class AniCont_UV : AniOne {
	public Mesh mesh;
	public V2Array[] uvArray;
	public float[] timeInBetween;
	private float timePassed;
	private int counter;

	public void UpdateUV () {
		timePassed += Time.deltaTime;
		if (timePassed > timeInBetween[counter]) {
			timePassed = 0f;
			counter++;
			if (counter >= uvArray.Length) {
				counter = 0;
			}
			mesh.uv = uvArray[counter].x;
		}
	}
}
