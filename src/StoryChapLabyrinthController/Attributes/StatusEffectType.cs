// Ids of enemy statuses (EnemyStatus.id) as passed to EnemyInstance.HaveStatus/GetStatus.
public static class StatusEffectType
{
	public const int BURNING = 112;
}
