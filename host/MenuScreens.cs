// Builds the opponent select, arena select and store screens' managers' fields and prefabs (menus scene).
public static class MenuScreens
{
	public static void SetupEnemySelect(EnemySelectState p_state)
	{
	}

	public static void SetupStageSelect(StageSelectState p_state)
	{
	}

	public static void SetupStore(StoreScreenState p_state)
	{
	}
}
