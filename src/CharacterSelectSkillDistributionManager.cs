/*
 * Shows and edits one character's skill distribution: three skill tracks of up to 15 points each,
 * spare skill points, level and experience. All values are read from and written back to CharInfo
 * under MenusSceneManager.characterName. SetReferences copies the widgets from the prefab's
 * references component, and KOnEnable wires the buttons and loads the current character. A skill
 * button opens a confirmation popup and records which skill was picked. The OK button then spends
 * a point, saves through AcceptChanges and redraws the bars, markers and labels.
 */
using UnityEngine;

using System.Collections.Generic;

public class CharacterSelectSkillDistributionManager : MonoBehaviour {

	public CustomButton healthSkillButton;
	public CustomButton damageSkillButton;
	public CustomButton luckSkillButton;

	public CustomButton okSkillButton;
	public CustomButton okCharacterButton;
	public CustomButton noSkillButton;

	public List<UITexture> healthSkillTextures;
	public List<UITexture> damageSkillTextures;
	public List<UITexture> luckSkillTextures;

	public UITexture healthTempSkill;
	public UITexture damageTempSkill;
	public UITexture luckTempSkill;

	public UITexture skillUpTextTexture;

	public UILabel skillPointsLabel;
	public UILabel levelLabel;
	public UILabel expLabel;

	public UIPanel levelUpPanel;
	
	public Texture healthSkillUpText;
	public Texture damageSkillUpText;
	public Texture luckSkillUpText;

	public Transform expBarEmpty;
	public Transform expBarFull;
	public Transform expBar;

	/// <summary>
	/// Set while the skill confirmation popup is open, blocking further skill picks.
	/// </summary>
	public bool _isSkillUpPanelActive;
	public bool _isCharacterAvailable;
	/// <summary>
	/// 0 is health, 1 is damage and 2 is luck; the OK button reads it.
	/// </summary>
	public int selectedSkillType;

	public int healthSkillCount;
	public int damageSkillCount;
	public int luckSkillCount;

	public int characterLevel;
	public int currentCharacterEXP;
	public int expNeededToLevelUp;

	public int skillPointsAvailable; 

	public void KInitialize() {
		_isSkillUpPanelActive = false;
	}

	public void KOnEnable() {

		_isSkillUpPanelActive = false;

		StartCustomButtons ();

		GetCharacterSkillsInfo (MenusSceneManager.characterName);

	}

	public void SetReferences(CharacterSelectReferences p_references) {
		healthSkillButton = p_references.healthSkillButton;
		damageSkillButton = p_references.damageSkillButton;
		luckSkillButton = p_references.luckSkillButton;
		healthSkillTextures = p_references.healthSkillTextures;
		damageSkillTextures = p_references.damageSkillTextures;
		luckSkillTextures = p_references.luckSkillTextures;
		healthTempSkill = p_references.healthTempSkill;
		damageTempSkill = p_references.damageTempSkill;
		luckTempSkill = p_references.luckTempSkill;
		skillPointsLabel = p_references.skillPointsLabel;
		levelLabel = p_references.levelLabel;
		expLabel = p_references.expLabel;
		okCharacterButton = p_references.okCharacterButton;
		okSkillButton = p_references.okSkillButton;
		noSkillButton = p_references.noSkillButton;
		skillUpTextTexture = p_references.skillUpTextTexture;
		levelUpPanel = p_references.levelUpPanel;
		expBarEmpty = p_references.expBarEmpty;
		expBarFull = p_references.expBarFull;
		expBar = p_references.expBar;
	}

	/// <summary>
	/// Loads the named character's stored values before redrawing; GetExpToLevelUp uses the level
	/// just read.
	/// </summary>
	public void GetCharacterSkillsInfo(string p_charName) {

		healthSkillCount = CharInfo.instance.GetCharacterInfoByName (p_charName, CharInfo.CharInfoType.HEALTH_SKILL);
		damageSkillCount = CharInfo.instance.GetCharacterInfoByName (p_charName, CharInfo.CharInfoType.DAMAGE_SKILL);
		luckSkillCount = CharInfo.instance.GetCharacterInfoByName (p_charName, CharInfo.CharInfoType.LUCK_SKILL);
		skillPointsAvailable = CharInfo.instance.GetCharacterInfoByName (p_charName, CharInfo.CharInfoType.SKILL_POINTS);

		characterLevel = CharInfo.instance.GetCharacterInfoByName (p_charName, CharInfo.CharInfoType.LEVEL);
		currentCharacterEXP = CharInfo.instance.GetCharacterInfoByName (p_charName, CharInfo.CharInfoType.EXP);
		
		expNeededToLevelUp = CharInfo.instance.GetExpToLevelUp (characterLevel);

		if (CharInfo.instance.GetCharacterInfoByName (p_charName, CharInfo.CharInfoType.AVAILABLE) > 0) {
			_isCharacterAvailable = true;
		} else {
			_isCharacterAvailable = false;
		}

		UpdateSkillBars ();
		UpdateTempSkillTextures ();
		UpdateSkillDistributionLabels ();
	}

	/// <summary>
	/// Places each temp marker on the first empty slot of its track; for example, a health count of
	/// 4 moves it to slot index 4. A full track of 15, no spare points or an unavailable character
	/// hides the marker.
	/// </summary>
	public void UpdateTempSkillTextures() {
		if (skillPointsAvailable > 0 && _isCharacterAvailable) {
			
			if (healthSkillCount < 15) {
				healthTempSkill.gameObject.transform.position = healthSkillTextures[healthSkillCount].transform.position;
				healthTempSkill.gameObject.SetActive(true);
			} else {
				healthTempSkill.gameObject.SetActive(false);
			}
			
			if (damageSkillCount < 15) {
				damageTempSkill.gameObject.transform.position = damageSkillTextures[damageSkillCount].transform.position;
				damageTempSkill.gameObject.SetActive(true);
			} else {
				damageTempSkill.gameObject.SetActive(false);
			}
			
			if (luckSkillCount < 15) {
				luckTempSkill.gameObject.transform.position = luckSkillTextures[luckSkillCount].transform.position;
				luckTempSkill.gameObject.SetActive(true);
			} else {
				luckTempSkill.gameObject.SetActive(false);
			}
		} else {
			healthTempSkill.gameObject.SetActive(false);
			damageTempSkill.gameObject.SetActive(false);
			luckTempSkill.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the first count textures of each 15-slot track and hides the rest.
	/// </summary>
	private void UpdateSkillBars() {
		for(int i  = 0; i < 15; i++) {
			
			if (i < healthSkillCount) {
				healthSkillTextures[i].gameObject.SetActive(true);
			} else {
				healthSkillTextures[i].gameObject.SetActive(false);
			}
			
			if (i < damageSkillCount) {
				damageSkillTextures[i].gameObject.SetActive(true);
			} else {
				damageSkillTextures[i].gameObject.SetActive(false);
			}
			
			if (i < luckSkillCount) {
				luckSkillTextures[i].gameObject.SetActive(true);
			} else {
				luckSkillTextures[i].gameObject.SetActive(false);
			}
		}
	}


	public void UpdateSkillDistributionLabels() {
		if (_isCharacterAvailable) {
			skillPointsLabel.text = skillPointsAvailable.ToString ();
		} else {
			skillPointsLabel.text = "0";
		}

		levelLabel.text = characterLevel.ToString ();

		// Level 30 is treated as the cap, read from CharInfo rather than from the cached level.
		// Below it, the bar sits at exp divided by needed along the empty-to-full line; for
		// example, 150 of 300 puts it halfway.
		if (CharInfo.instance.GetCharacterInfoByName (MenusSceneManager.characterName, CharInfo.CharInfoType.LEVEL) != 30) {
			expLabel.text = currentCharacterEXP + " / " + expNeededToLevelUp;
			expBar.position = Vector3.Lerp(expBarEmpty.position, expBarFull.position, ((float)currentCharacterEXP/(float)expNeededToLevelUp));
		} else {
			expLabel.text = "Max Level";
			expBar.position = expBarFull.position; 
		}
	}

	private void StartCustomButtons() {
		healthSkillButton.onClick += (string a) => {

			SoundManager.instance.PlayButtonPressSound();

			// Opens the confirmation only if no popup is open, the character is available, a point
			// is spare and the track is below 15. The damage and luck buttons apply the same gate.
			if (!_isSkillUpPanelActive && skillPointsAvailable > 0 && healthSkillCount < 15 
			    && _isCharacterAvailable && !okCharacterButton.transform.parent.gameObject.activeSelf &&
			    !levelUpPanel.gameObject.activeSelf) {

				_isSkillUpPanelActive = true;
				selectedSkillType = 0;
				skillUpTextTexture.mainTexture = healthSkillUpText;
				okSkillButton.transform.parent.gameObject.SetActive(true);
				
			}
		};
		
		damageSkillButton.onClick += (string a) => {

			SoundManager.instance.PlayButtonPressSound();

			if (!_isSkillUpPanelActive && skillPointsAvailable > 0 && damageSkillCount < 15
			    && _isCharacterAvailable && !okCharacterButton.transform.parent.gameObject.activeSelf &&
			    !levelUpPanel.gameObject.activeSelf) {
			
				_isSkillUpPanelActive = true;
				selectedSkillType = 1;
				skillUpTextTexture.mainTexture = damageSkillUpText;
				okSkillButton.transform.parent.gameObject.SetActive(true);
			}
			
			
		};

		luckSkillButton.onClick += (string a) => {

			SoundManager.instance.PlayButtonPressSound();

			if (!_isSkillUpPanelActive && skillPointsAvailable > 0 && luckSkillCount < 15
			    && _isCharacterAvailable && !okCharacterButton.transform.parent.gameObject.activeSelf &&
			    !levelUpPanel.gameObject.activeSelf) {

				_isSkillUpPanelActive = true;
				selectedSkillType = 2;
				skillUpTextTexture.mainTexture = luckSkillUpText;
				okSkillButton.transform.parent.gameObject.SetActive(true);
			}
			

		};

		// Closes the popup without spending a point.
		noSkillButton.onClick += (string a) => {

			SoundManager.instance.PlayButtonPressSound();

			_isSkillUpPanelActive = false;
			okSkillButton.transform.parent.gameObject.SetActive(false);

		};
		
		// Spends one point on the recorded skill and saves, then refreshes the markers, labels and
		// bars before closing the popup.
		okSkillButton.onClick += (string a) => {

			SoundManager.instance.PlayButtonPressSound();

			if (selectedSkillType == 0) {
				healthSkillCount ++;
			} else if (selectedSkillType == 1) {
				damageSkillCount ++;
			} else if (selectedSkillType == 2) {
				luckSkillCount ++;
			}

			skillPointsAvailable--;
			AcceptChanges();
			UpdateTempSkillTextures();
			UpdateSkillDistributionLabels();
			UpdateSkillBars();

			okSkillButton.transform.parent.gameObject.SetActive(false);
			_isSkillUpPanelActive = false;
		};
	}

	/// <summary>
	/// Writes all four values back for the current name, so untouched skills are rewritten with
	/// their cached values.
	/// </summary>
	public void AcceptChanges() {
		CharInfo.instance.SetCharacterInfoByName (MenusSceneManager.characterName, CharInfo.CharInfoType.HEALTH_SKILL, healthSkillCount);
		CharInfo.instance.SetCharacterInfoByName (MenusSceneManager.characterName, CharInfo.CharInfoType.DAMAGE_SKILL, damageSkillCount);
		CharInfo.instance.SetCharacterInfoByName (MenusSceneManager.characterName, CharInfo.CharInfoType.LUCK_SKILL, luckSkillCount);
		CharInfo.instance.SetCharacterInfoByName (MenusSceneManager.characterName, CharInfo.CharInfoType.SKILL_POINTS, skillPointsAvailable);
	}
}
