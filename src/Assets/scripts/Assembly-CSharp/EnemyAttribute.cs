/// <summary>
/// Abstract base for special enemy rules. The static table maps attribute ids to factories, and id
/// 0 means no attribute (null). Subclasses hook their behaviour in through Activate and undo it in
/// DeActivate. Save and Load share one int array with a running counter: by default Save takes one
/// slot and Load reads nothing.
/// </summary>
public abstract class EnemyAttribute : UnityEngine.Object
{
	/// <summary>
	/// Each call to a delegate builds a new instance, so enemies never share attribute state.
	/// Several ids reuse one class with different parameters, and the entry order defines the id
	/// values.
	/// </summary>
	public static EnemyAttributeDelegate[] initEnemyAttribute = new EnemyAttributeDelegate[]
	{
		() => null,
		() => new OnlyLv2CanDamage(false),
		() => new AllDamage1ExceptRecover(),
		() => new CanDamageWithOppositeElementOnly(),
		() => new CannotDamageIfHasChild(),
		() => new MustKillTogether(),
		() => new LightDarkAttribute(false),
		() => new LightDarkAttribute(true),
		() => new DamageWithFixedCombo(3, 6, 0.15f, 0.35f, 1f, 0.35f, 0.15f, false),
		() => new DamageWithFixedCombo(3, 5, 0f, 0f, 1f, 0f, 0f, true),
		() => new DamageWithFixedComboV2(3, 6, 0.15f, 0.35f, 1f, 0.35f, 0.15f, false),
		() => new DamageWithFixedComboV2(3, 5, 0f, 0f, 1f, 0f, 0f, true),
		() => new DoubleAttackEA(),
		() => new PoisonEA(0.075f, false),
		() => new PoisonEA(0.15f, true),
		() => new IncreaseAttackWhenLowHPEA(false),
		() => new IncreaseAttackWhenLowHPEA(true),
		() => new RetributeEA(0.15f),
		() => new RetributeEA(0.25f),
		() => new CanDamageWithOppositeElementOnlyV2(false),
		() => new CanDamageWithOppositeElementOnlyV2(true),
		() => new ThreeElementsAttribute(),
		() => new DamageWithFixedComboA(3, 6, 0.15f, 0.35f, 1f, 0.35f, 0.15f, false),
		() => new DamageWithFixedComboA(3, 5, 0f, 0f, 1f, 0f, 0f, true),
		() => new DamageWithFixedComboV2A(3, 6, 0.15f, 0.35f, 1f, 0.35f, 0.15f, false),
		() => new DamageWithFixedComboV2A(3, 5, 0f, 0f, 1f, 0f, 0f, true)
	};

	public abstract void Activate(EnemyInstance enemyInstance);

	public abstract void DeActivate(ref bool skipEnd);

	public virtual void ActivateForOther()
	{
	}

	public virtual void Save(int[] saveArray, ref int saveArrayCounter)
	{
		// Writes a single 0 and advances the shared counter, which keeps the slots of later
		// entries aligned.
		saveArray[saveArrayCounter++] = 0;
	}

	public virtual void Load(int[] saveArray)
	{
	}
}
