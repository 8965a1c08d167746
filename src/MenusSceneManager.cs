using UnityEngine;

/// <summary>
/// Static fields hold the current menu selections, such as mode, enemy, character and stage.
/// Because statics persist across scene loads, later scenes read them. The initializers give the
/// defaults.
/// </summary>
public class MenusSceneManager : KScene<MenusSceneManager.State>
{
	public static State											previousState		= State.TITLE_SCREEN;
	public static State											startState			= State.TITLE_SCREEN;
	public static MatchManager.MatchType						matchType			= MatchManager.MatchType.ARCADE;
	public static int											enemyIndex			= 6;
	public static string										characterName		= "Avarin";
	public static int											stageIndex			= 1;
	public static bool											willShowLevelUpMassage;
	
	// Estados disponíveis
	public enum State
	{
		TITLE_SCREEN = 0,
		CHARACTER_SELECT,
		ENEMY_SELECT,
		STAGE_SELECT,
		ACHIEVEMENTS_SCREEN,
		STORE_SCREEN,
		OPTION_SCREEN
	}
}
