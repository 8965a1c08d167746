using UnityEngine;

/// <summary>
/// How a menu screen comes in or goes out; the int codes every screen's SetStateTween reads.
/// </summary>
public enum CameraTransitionType
{
	SHUTDOWNING_TRANSITION = 0,
	PLAY_GAME_TRANSITION = 1,
	OPENNING_TRANSITION = 2,
	TO_RIGHT_SHORTMATCH_TRANSITION = 3,
	TO_LEFT_PAGE_TRANSITION = 4
}
