// Gem elements by their picture. ForthTutorial lays out the same first row as FifthTutorial with
// 6 (Element.HEART) where this says cross and 4 (Element.LIGHT) where it says fan.
public static class GemProperty
{
	public enum Element
	{
		fan = 4,
		cross = 6,
	}
}
