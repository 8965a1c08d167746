/*
 * Holds the back button and the theme patch sprites that the achievements screen prefab exposes.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsReferences : MonoBehaviour {
	
	public CustomButton backButton;
	
	public List<UISprite> patches;
}
