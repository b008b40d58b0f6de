/// <summary>
/// HeroSaveData.pointList の添字。
/// </summary>
public enum Parameters
{
	HP,
	ATTACK,
	DEFANCE,
	SPEED,
	LUCK
}
