/*
 * Displays the player's weapon in a single UI texture: SetSprite loads a Texture2D from Resources
 * by the given path and shows it.
 */
using UnityEngine;

public class GUIPlayerWeaponSprite : MonoBehaviour
{
	public UITexture 		uiTexture;
	public Texture2D 		playerWeaponTexture;
	public string			spritePath;
	
	public void KInitialize()
	{
	}
	
	public void SetSprite(string p_path)
	{
		spritePath = p_path;
		playerWeaponTexture = Resources.Load<Texture2D>(p_path);
		uiTexture.mainTexture = playerWeaponTexture;
	}
}
