/// <summary>
/// icon 被選取時,背後的放射線動畫
/// </summary>
public class IconSelectedAura : iMonoBehaviour
{
	/// <summary>
	/// Copies one shared angle every frame, so all auras turn in step.
	/// </summary>
	void Update()
	{
		transform.localEulerAngles = PresetAnimation.selectedAura_V3;
	}
}
