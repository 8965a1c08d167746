/*
 * Holds inspector-assigned links to the widgets inside the character selection prefab, so code
 * that creates the prefab can fetch them from one component instead of searching the hierarchy.
 * CharacterSelectManager and CharacterSelectSkillDistributionManager.SetReferences copy the fields
 * they use.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterSelectReferences : MonoBehaviour {

	public CustomButton selectButton;

	/// <summary>
	/// CharacterSelectManager indexes this by character index, so it must follow the order of that
	/// class's names list.
	/// </summary>
	public List<CustomButton> characterButtons;

	public CustomButton upButton;
	public CustomButton downButton;
	public CustomButton weaponUpgradeButton;
	public CustomButton weaponBuyButton;
	public CustomButton outfitUpgradeButton;
	public CustomButton outfitBuyButton;
	public CustomButton acessoryUpgradeButton;
	public CustomButton acessoryBuyButton;
	public CustomButton healthSkillButton;
	public CustomButton damageSkillButton;
	public CustomButton luckSkillButton;
	public List<CustomButton> characterBuyButtons;

	/// <summary>
	/// The parents of these OK buttons are the confirmation popups; the managers treat an active
	/// parent as an open popup and block other input.
	/// </summary>
	public CustomButton okCharacterButton;
	public CustomButton noCharacterButton;

	public CustomButton okSkillButton;
	public CustomButton noSkillButton;

	/// <summary>
	/// Each track is indexed by skill count from 0 to 14, so each list needs at least 15 entries.
	/// </summary>
	public List < UITexture > healthSkillTextures;
	public List < UITexture > damageSkillTextures;
	public List < UITexture > luckSkillTextures;

	public UIScrollView scrollView;

	public UITexture healthTempSkill;
	public UITexture damageTempSkill;
	public UITexture luckTempSkill;

	public UITexture weaponCoinTexture;
	public UITexture outfitCoinTexture;
	public UITexture acessoryCoinTexture;

	public UITexture skillUpTextTexture;

	public UIPanel panel;
	public UIWrapContent wrap;
	public List<UILabel> characterPriceLabels;
	public UILabel nameLabel;
	public UILabel skillPointsLabel;
	public UILabel levelLabel;
	public UILabel expLabel;
	public UILabel coinLabel;
	public UILabel revivePotsLabel;

	public UILabel weaponPriceLabel;
	public UILabel outfitPriceLabel;
	public UILabel acessoryPriceLabel;
	public UITexture weaponDescription;

	public UIPanel levelUpPanel;
	public CustomButton levelUpOkButton;

	public Transform acessoryUpgradeCenter;
	public Transform acessoryUpgradeLeft;
	public Transform acessoryUpgradeRight;
	public Transform weaponUpgradeCenter;
	public Transform weaponUpgradeLeft;
	public Transform weaponUpgradeRight;
	public Transform outfitUpgradeCenter;
	public Transform outfitUpgradeLeft;
	public Transform outfitUpgradeRight;

	/// <summary>
	/// Endpoints the experience bar's position is interpolated between.
	/// </summary>
	public Transform expBarEmpty;
	public Transform expBarFull;
	public Transform expBar;

	public GameObject weaponText;
	public GameObject outfitText;
	public GameObject acessoryText;
}
