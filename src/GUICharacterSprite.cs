/*
 * Loads a Texture2D from Resources by path and shows it on baseTexture; this class does not touch
 * the accessory, outfit and weapon textures.
 */
using UnityEngine;

public class GUICharacterSprite : MonoBehaviour
{
	public UITexture baseTexture;

	public UITexture acessoryTexture;
	public UITexture outfitTexture;
	public UITexture weaponTexture;

	public Texture2D characterTexture;
	public string spritePath;

	// Use this for initialization
	public void KInitialize()
	{
		Debug.Log("Yolooooo");
	}

	public void SetSprite(string p_path)
	{
		spritePath = p_path;
		characterTexture = Resources.Load(p_path) as Texture2D;
		baseTexture.mainTexture = characterTexture;
	}
}
