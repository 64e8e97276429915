/// <summary>
/// Lets the skill be used whenever _grouping is zero; otherwise Status.CanUseThisEnemyStatus
/// decides for that group.
/// </summary>
public abstract class EnemyStatusActiveSkill : ActiveSkill
{
	protected int _numOfTurn;
	protected int _id;
	protected int _grouping;

	public override bool CheckCanUse()
	{
		if (_grouping == 0)
		{
			return true;
		}
		return Status.CanUseThisEnemyStatus(_grouping);
	}
}
