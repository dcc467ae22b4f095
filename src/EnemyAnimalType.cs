/// <summary>
/// Careful is 0, so an unassigned temperament reads as Careful.
/// </summary>
public enum EnemyAnimalType
{
	Careful,//小心的
	Aggressive,//好斗的
	Gentle,//温顺的
	Vigilant,//警惕的
}
