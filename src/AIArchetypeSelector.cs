/// <summary>
/// The combat tree that BriraroAiController.SetAIArchetype puts into an enemy.
/// </summary>
public enum AIArchetypeSelector
{
	Offensive,
	OffensiveBrawler,
	Defensive,
	Kamper,
	KamperBrawler,
	KamperOffensive
}
