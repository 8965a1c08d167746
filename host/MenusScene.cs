// Builds the menus scene (level 0).
public static class MenusScene
{
	public static void Build()
	{
	}
}
