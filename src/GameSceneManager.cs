/*
 * Defines the game scene's state keys and keeps the match's results and counters as statics, so
 * any code can read them without holding a reference to the scene.
 */
using UnityEngine;

public class GameSceneManager : KScene<GameSceneManager.State>
{
	public enum State
    {
        GAME_STATE,
		WON_MATCH_STATE,
		LOST_MATCH_STATE,
		PAUSE_STATE
    }
	
	public static float matchduration;
	public static int score;
	public static int healthBonus;
	public static int timeBonus;
	public static int specialBonus;
	public static int pointsBonus;
	public static int damageBonus;
	
	public static float enemyLivePercentual = 1;
	
	public static bool willShowEnduranceHint;
	
	public static int greatestShapeSizeOfTheMatch;
	
	public static int matchNumber;
}
