/*
 * Fills the enemy select panel for the enemy at MenusSceneManager.enemyIndex, using EnemyInfo for
 * the name, weakness, tier, high score and level. SetReferences binds the scene widgets and
 * collects the enemy portrait objects. KOnEnable loads the portrait textures from Resources and
 * fills the panel, and KOnDisable unloads those textures again.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySelectGUIManager : MonoBehaviour
{
	#region Declarations
	public UITexture nameTexture;
	public UILabel highScoreLabel;
	public UILabel enemyLevelLabel;
	public UITexture enemyTierTexture1;
	public UITexture enemyTierTexture2;
	public UITexture enemyTierTexture3;
	public UITexture weaknessTexture;

	//Each enemy name gameObject
	public UITexture blubotNameTexture;
	public UITexture dragekNameTexture;
	public UITexture floorStormerNameTexture;
	public UITexture galborNameTexture;
	public UITexture mechilopodNameTexture;
	public UITexture crusherkNameTexture;

	//Every enemy portrait
	public List<GameObject> enemyGameObjects;
	#endregion
	#region Methods
	public void KInitialize ()
	{
	}
	
	public void KOnEnable ()
	{
		LoadEnemyTextures();
		UpdateEnemyGUI();
	}
	
	public void KOnDisable ()
	{
		UnloadEnemyTextures();
	}

	/// <summary>
	/// Every value is read for MenusSceneManager.enemyIndex, so that index must be set before this
	/// is called.
	/// </summary>
	public void UpdateEnemyGUI()
	{
		SetNameTexture(EnemyInfo.instance.GetEnemyName(MenusSceneManager.enemyIndex));
		SetWeaknessTexture(EnemyInfo.instance.GetEnemyWeakness(MenusSceneManager.enemyIndex));
		SetEnemyTierTexture(EnemyInfo.instance.GetEnemyTier(MenusSceneManager.enemyIndex));
		SetHighScoreLabel(EnemyInfo.instance.GetEnemyHighScore(MenusSceneManager.enemyIndex));		
		UpdateEnemyLevel(MenusSceneManager.enemyIndex);
	}
	
	public void KUpdate ()
	{
	}

	public void SetReferences(EnemySelectReferences p_references)
	{
		blubotNameTexture = p_references.blubotNameTexture;
		dragekNameTexture = p_references.dragekNameTexture;
		floorStormerNameTexture = p_references.floorStormerNameTexture;
		galborNameTexture = p_references.galborNameTexture;
		mechilopodNameTexture = p_references.mechilopodNameTexture;
		crusherkNameTexture = p_references.crusherkNameTexture;

		weaknessTexture = p_references.weaknessTexture;
		highScoreLabel = p_references.highScoreLabel;

		//Enemy tierTexture
		enemyTierTexture1 = p_references.enemyTierTexture1;
		enemyTierTexture2 = p_references.enemyTierTexture2;
		enemyTierTexture3 = p_references.enemyTierTexture3;

		enemyLevelLabel = p_references.enemyLevelLabel;

		// Each enemy button's object is appended to enemyGameObjects, whose portraits are then
		// loaded and unloaded as a set.
		foreach(CustomButton cButton in p_references.enemyButtons)
		{
			enemyGameObjects.Add(cButton.gameObject);
		}
	}	

	/// <summary>
	/// The path is "EnemySprites/op" plus the object's name with its first eight characters
	/// dropped. Null entries are skipped, and a name shorter than eight characters makes Remove
	/// throw.
	/// </summary>
	public void LoadEnemyTextures()
	{
		foreach(GameObject go in enemyGameObjects)
		{
			if(go != null)
			{
				go.GetComponent<UITexture>().mainTexture = Resources.Load<Texture2D>("EnemySprites/op" + go.name.Remove(0, 8));
			}
		}
	}

	/// <summary>
	/// Releases each portrait texture loaded by LoadEnemyTextures through Resources.UnloadAsset.
	/// </summary>
	public void UnloadEnemyTextures()
	{
		foreach(GameObject go in enemyGameObjects)
		{
			if(go != null)
			{
				Resources.UnloadAsset(go.GetComponent<UITexture>().mainTexture);
			}
		}
	}

	/// <summary>
	/// Every name object is hidden first, then the one whose exact, case-sensitive name matches is
	/// shown; an unmatched name leaves all of them hidden.
	/// </summary>
	public void SetNameTexture(string p_name)
	{
		//Deactivate name gameObjects
		blubotNameTexture.gameObject.SetActive(false);
		dragekNameTexture.gameObject.SetActive(false);
		floorStormerNameTexture.gameObject.SetActive(false);
		galborNameTexture.gameObject.SetActive(false);
		mechilopodNameTexture.gameObject.SetActive(false);
		crusherkNameTexture.gameObject.SetActive(false);

		if(p_name == "Blubot")
		{
			blubotNameTexture.gameObject.SetActive(true);
		}
		else if(p_name == "Dragek")
		{
			dragekNameTexture.gameObject.SetActive(true);
		}
		else if(p_name == "FloorStormer")
		{
			floorStormerNameTexture.gameObject.SetActive(true);
		}
		else if(p_name == "Galborg")
		{
			galborNameTexture.gameObject.SetActive(true);
		}
		else if(p_name == "Mechilopod")
		{
			mechilopodNameTexture.gameObject.SetActive(true);
		}
		else if(p_name == "Crusherk")
		{
			crusherkNameTexture.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Maps the weakness values "Weapon1" to "Weapon6" to the suffix of a sprite under
	/// "WeaponSprites/wp".
	/// </summary>
	public void SetWeaknessTexture(string p_name)
	{
		//Search weakness weapon enum on weapon names
		//Apply weapon texture
		string complement = "";

		if(p_name == "Weapon1")
		{
			complement = "Avarin";
		}
		else if(p_name == "Weapon2")
		{
			complement = "Lyra";
		}
		else if(p_name == "Weapon3")
		{
			complement = "Grake";
		}
		else if(p_name == "Weapon4")
		{
			complement = "Kovar";
		}
		else if(p_name == "Weapon5")
		{
			complement = "Netani";
		}
		else if(p_name == "Weapon6")
		{
			complement = "Tevora";
		}

		weaknessTexture.mainTexture = Resources.Load<Texture2D>("WeaponSprites/wp" + complement);
	}

	public void SetHighScoreLabel(int p_highScore)
	{
		highScoreLabel.text = p_highScore.ToString("n0");
	}

	public void UpdateEnemyLevel(int p_enemyIndex)
	{
		enemyLevelLabel.text = EnemyInfo.instance.GetEnemyLevel(p_enemyIndex).ToString();
	}

	/// <summary>
	/// Tier 3 shows three icons and tier 2 shows two; any other value, including 0 or a negative
	/// number, shows one.
	/// </summary>
	public void SetEnemyTierTexture(int p_enemyTier)
	{
		if(p_enemyTier == 3)
		{
			enemyTierTexture1.gameObject.SetActive(true);
			enemyTierTexture2.gameObject.SetActive(true);
			enemyTierTexture3.gameObject.SetActive(true);			
		}
		else if(p_enemyTier == 2)
		{
			enemyTierTexture1.gameObject.SetActive(true);
			enemyTierTexture2.gameObject.SetActive(true);
			enemyTierTexture3.gameObject.SetActive(false);	
		}
		else
		{
			enemyTierTexture1.gameObject.SetActive(true);
			enemyTierTexture2.gameObject.SetActive(false);
			enemyTierTexture3.gameObject.SetActive(false);	
		}
	}
	#endregion
}
