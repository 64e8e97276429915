/*
 * Loops a tk2dTextMesh's color linearly between color1 and color2 while the component is enabled,
 * and restores color1 when it is disabled.
 */
using UnityEngine;

public class ColorFlash : MonoBehaviour
{
	public tk2dTextMesh targetText;
	public Color color1;
	public Color color2;
	private Color _colorDiff;
	public float time;

	public ColorFlash()
	{

	}
	public void SetUp(Color in_color1, Color in_color2)
	{
		color1 = in_color1;
		color2 = in_color2;
	}
	public void OnEnable()
	{
		this.targetText = this.GetComponent<tk2dTextMesh>();
		this.targetText.color = this.color1;
		// _colorDiff is computed only here, so a SetUp call takes effect at the next enable.
		_colorDiff = this.color2 - this.color1;
		// Stopping first keeps repeated enables from stacking ping-pong tweens.
		iTween.Stop (this.gameObject);
		iTween.ValueTo (
			this.gameObject, iTween.Hash (
				"from", 0f, 
				"to", 1f,
				"time", this.time,
				"onupdate", "fadeInUpdate",
				"easetype", "linear",
				"looptype", "pingPong"));
	}
	
	public void OnDisable()
	{
		this.targetText.color = this.color1;
		this.targetText.Commit ();
		iTween.Stop (this.gameObject);
	}

	/// <summary>
	/// iTween calls this by name with a value in 0..1; red to blue at 0.5 gives (0.5, 0, 0.5), with
	/// alpha forced to 1.
	/// </summary>
	private void fadeInUpdate(float i)
	{
		var temp = new Color(
			this.color1.r + _colorDiff.r * i,
			this.color1.g + _colorDiff.g * i,
			this.color1.b + _colorDiff.b * i,
			1);
		this.targetText.color = temp;
		this.targetText.Commit ();
	}
}
