/*
 * Turns off the two eye particle objects when the dialog is dismissed.
 */
using UnityEngine;

public class DialogDragonHead : MonoBehaviour {
	public ParticleSystem leftEye_PS;
	public ParticleSystem rightEye_PS;

	public void Dismiss() {
		// 暂关，避免下次开启 Dialog 穿帮
		leftEye_PS.gameObject.SetActive(false);
		rightEye_PS.gameObject.SetActive(false);
	}
}
