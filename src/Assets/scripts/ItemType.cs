// What a killed enemy drops, as Labyrinth switches on Loot.type: a treasure of coins or a card.
public static class ItemType
{
	public const Loot.Type TREASURE = Loot.Type.COIN;
	public const Loot.Type CARD = Loot.Type.MONSTER;
}
