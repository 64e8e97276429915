// Enemy.Characteristic under the name Labyrinth uses for it.
public static class EnemyCharacteristic
{
	public const Enemy.Characteristic NONE = Enemy.Characteristic.None;
}
