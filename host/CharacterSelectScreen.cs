// Builds the character select screen's managers' fields and its prefab (menus scene).
public static class CharacterSelectScreen
{
	public static void Setup(CharacterSelectState p_state)
	{
	}
}
