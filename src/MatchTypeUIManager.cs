/*
 * Hides the HUD pieces of the mode not being played. Arcade hides the endurance time bar and its
 * anchor; any other type hides the weapon button, the weapon sprite, the arcade anchor and the
 * top-right anchor.
 */
using UnityEngine;

public class MatchTypeUIManager : MonoBehaviour
{
	public UISprite characterWeaponBackground;
	public UITexture characterWeaponSprite;
	
	public GameObject enduranceTimeBar;
	public UIAnchor bottomLeftAnchorArcade;
	public UIAnchor bottomLeftAnchorEndurance;
	public UIAnchor topRightAnchor;
	
	public void KInitialize()
	{
		if(MenusSceneManager.matchType == MatchManager.MatchType.ARCADE)
		{
			enduranceTimeBar.SetActive(false);
			bottomLeftAnchorEndurance.gameObject.SetActive(false);
		}
		else
		{
			characterWeaponBackground.gameObject.SetActive(false);
			characterWeaponSprite.gameObject.SetActive(false);
			bottomLeftAnchorArcade.gameObject.SetActive(false);
			topRightAnchor.gameObject.SetActive(false);
		}
	}
}
