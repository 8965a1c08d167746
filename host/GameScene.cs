// Builds the game scene (level 1).
public static class GameScene
{
	public static void Build()
	{
	}
}
