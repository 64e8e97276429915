// The stage-clear banner of the battle result: the level-up animation's steps (flash, shield, message, fade out)
// with the stage-clear art of its prefab.
public class StageClearAnimation : LevelupAnimation
{
}
