// The attackType passed with a damage (SkillInstance.getHurtDamageEvent); Labyrinth's normal attacks pass 0.
public enum AttackType
{
	ATTACK = 0,
}
