/*
 * An empty View subclass whose only member is a parameterless constructor.
 */
using UnityEngine;

public class MonsterSelectionTemplate : View {
	public MonsterSelectionTemplate() {}
}
