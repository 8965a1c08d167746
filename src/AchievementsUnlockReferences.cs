/*
 * Holds inspector-assigned references that AchievementsManager reads when it initializes and when
 * it shows an unlock popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsUnlockReferences : MonoBehaviour 
{
	public Transform achievementSpriteTransf;
	public Transform unlockedAchivementTransf;
	public Transform outOfScreenTransf;
	public List<UISprite> unlockAchievementsSprites;
	public UISprite unlockedMessage;
}
