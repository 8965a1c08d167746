/*
 * Drives the stage-unlock part of the stage select menu. It tints each stage texture by its
 * unlocked flag in PlayerInfo, shows buy buttons only for stages the player can afford, and runs a
 * confirm dialog that spends coins to unlock the selected stage. SetReferences fills the UI
 * fields, and KOnEnable then refreshes every display and wires the button handlers. A stage is
 * identified by the first two characters of a GameObject name, which are compared with
 * MenusSceneManager.stageIndex or used to build enum names such as STAGE3_UNLOCKED.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StageSelectUnlockManager : MonoBehaviour
{
	public List<CustomButton> stageBuyButtons;
	public List<UITexture> stageTextures;
	public List<UILabel> stagePriceLabels;
	public CustomButton selectButton;
	public CustomButton okButton;
	public CustomButton noButton;
	public UIScrollView scrollView;
	public UIPanel unlockStagePanel;
	public UILabel coinsLabel;
	public UILabel revivePotsLabel;
	/// <summary>
	/// True only while the confirm dialog was opened from a matching buy button. The OK handler
	/// does nothing unless it is set, and both No and a finished purchase clear it.
	/// </summary>
	public bool _isStageBuyButtonActive;
	public Color lockedColor;
	public Color notEnoughCoinsColor;
	
	public void KInitialize ()
	{
	}

	public void KOnEnable ()
	{
		// Cleared first so an OK press does nothing until a buy button opens the dialog again.
		_isStageBuyButtonActive = false;
		// Textures and buy-button parents are set before UpdatePriceLabels, which may then hide
		// individual buy buttons whose price is too high.
		SetLockedTextures();
		UpdateCoinAmount();
		UpdateSelectButton();
		UpdatePriceLabels();
		StartCustomButtons();
	}

	public void StartCustomButtons ()
	{
		foreach (CustomButton stageBuyButton in stageBuyButtons)
		{
			// A buy button reacts only when its name prefix matches the selected stage. For
			// example, a button named "03..." opens the dialog only when stageIndex is 3. The
			// dialog is okButton's parent, and disabling the scroll view keeps the list still
			// while the dialog is open.
			stageBuyButton.onClick += (p_name) => {
				if (int.Parse (p_name.Remove (2)) == MenusSceneManager.stageIndex)
				{
					okButton.transform.parent.gameObject.SetActive (true);
					scrollView.enabled = false;
					_isStageBuyButtonActive = true;
				}
			};
		}
		
		noButton.onClick += (a) => {
			okButton.transform.parent.gameObject.SetActive (false);
			scrollView.enabled = true;
			_isStageBuyButtonActive = false;
		};
		
		okButton.onClick += (a) => {
			//if OK was pressed, unlock stage
			if (_isStageBuyButtonActive)
			{
				// The price enum name is built from the selected stage, so stageIndex 3 gives
				// STAGE3_UNLOCK_PRICE. Enum.Parse throws if no such member exists.
				int price = GamePrices.instance.GetPrice ((GamePrices.PriceType)Enum.Parse (typeof (GamePrices.PriceType), ("STAGE" + MenusSceneManager.stageIndex.ToString () + "_UNLOCK_PRICE")));
				
				// With too few coins nothing is bought, but the displays still refresh and the
				// dialog still closes below.
				if (PlayerInfo.instance.GetPlayerInfo (PlayerInfo.PlayerInfoType.COINS) >= price)
				{
					// The unlock flag is written before the coins are deducted. For example, 500
					// coins and a price of 300 leave 200.
					PlayerInfo.instance.SetPlayerInfo(
						(PlayerInfo.PlayerInfoType)Enum.Parse (
							typeof (PlayerInfo.PlayerInfoType), 
							("STAGE" + MenusSceneManager.stageIndex.ToString () + "_UNLOCKED")
						), 
						1
					);
					PlayerInfo.instance.SetPlayerInfo (
						PlayerInfo.PlayerInfoType.COINS,
						PlayerInfo.instance.GetPlayerInfo (PlayerInfo.PlayerInfoType.COINS) - price
					);
					// Achievement checks run after both writes, so they see the new unlock.
					PlayerInfo.instance.CheckAchievementUnlockAllArenas();
					CharInfo.instance.CheckAchievementUnlockAllContent();
				}
				
				// Every display is rebuilt from the updated PlayerInfo before the dialog closes
				// and scrolling is given back.
				SetLockedTextures ();
				UpdateCoinAmount();
				UpdateSelectButton();
				UpdatePriceLabels();
				
				okButton.transform.parent.gameObject.SetActive (false);
				scrollView.enabled = true;
				_isStageBuyButtonActive = false;
			}
		};
	}
	
	public void UpdateCoinAmount ()
	{
		// The "n0" format adds group separators and drops decimals, so 12345 shows as 12,345 in an
		// English culture.
		coinsLabel.text = PlayerInfo.instance.GetPlayerInfo (PlayerInfo.PlayerInfoType.COINS).ToString ("n0");
		revivePotsLabel.text = PlayerInfo.instance.GetPlayerInfo (PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT).ToString ("n0");
	}
	
	public void UpdateSelectButton ()
	{
		// Without a select button there is nothing to show or hide.
		if (selectButton == null)
		{
			return;
		}
		
		// The select button is visible only when the selected stage's unlocked flag is above zero.
		string enumName = "STAGE" + MenusSceneManager.stageIndex.ToString () + "_UNLOCKED";
		if (PlayerInfo.instance.GetPlayerInfo ((PlayerInfo.PlayerInfoType)Enum.Parse (typeof (PlayerInfo.PlayerInfoType), enumName)) > 0)
		{
			selectButton.gameObject.SetActive (true);
		}
		else
		{
			selectButton.gameObject.SetActive (false);
		}
	}
	
	public void UpdatePriceLabels ()
	{
		// The label text itself is used as the price, so each label must hold a plain number or
		// float.Parse throws. Labels and buy buttons are paired by list position, so both lists
		// need the same order. For example, label "300" with 250 coins gets notEnoughCoinsColor
		// and its buy button is hidden.
		int currentCoins = PlayerInfo.instance.GetPlayerInfo (PlayerInfo.PlayerInfoType.COINS);

		for (int i = 0; i < stagePriceLabels.Count; i++)
		{
			if (float.Parse (stagePriceLabels[i].text) > currentCoins)
			{
				stagePriceLabels [i].color = notEnoughCoinsColor;
				stageBuyButtons [i].gameObject.SetActive (false);
			}
			else
			{
				stagePriceLabels [i].color = Color.white;
				stageBuyButtons [i].gameObject.SetActive (true);
			}
		}
	}
	
	public void SetReferences (StageSelectReferences p_references)
	{
		// Textures are rebuilt from the UITexture on each stage button, so every stage button
		// needs one. The other fields are replaced outright by the shared references.
		stageTextures.Clear ();
		
		foreach (CustomButton stageButton in p_references.stageButtons)
		{
			stageTextures.Add (stageButton.gameObject.GetComponent<UITexture> ());
		}
		
		stagePriceLabels = p_references.stagePriceLabels;
		stageBuyButtons = p_references.stageBuyButtons;
		selectButton = p_references.selectButton;
		okButton = p_references.okButton;
		noButton = p_references.noButton;
		unlockStagePanel = p_references.unlockStagePanel;
		coinsLabel = p_references.coinsLabel;
		revivePotsLabel = p_references.revivePotsLabel;
		// The scroll view is taken from the references' panel object, which must carry a
		// UIScrollView.
		scrollView = p_references.panel.gameObject.GetComponent <UIScrollView> ();
	}
	
	public void SetLockedTextures ()
	{
		foreach (UITexture stageTexture in stageTextures)
		{
			// A name prefix of "03" parses to 3 and gives STAGE3_UNLOCKED; the int conversion
			// drops the leading zero.
			string enumName = "STAGE" + int.Parse (stageTexture.gameObject.name.Remove (2)) + "_UNLOCKED";
			
			if (PlayerInfo.instance.GetPlayerInfo (
					(PlayerInfo.PlayerInfoType)Enum.Parse (typeof (PlayerInfo.PlayerInfoType), enumName)
				) > 0)
			{
				stageTexture.color = Color.white;
				
				// A buy button belongs to a stage through its parent's name prefix, compared as
				// raw strings. Unlocked stages hide the whole parent and locked stages show it.
				foreach (CustomButton stageBuyButton in stageBuyButtons)
				{
					if (stageBuyButton.transform.parent.name.Remove (2) == stageTexture.gameObject.name.Remove (2))
					{
						stageBuyButton.transform.parent.gameObject.SetActive (false);
					}
				}
			}
			else
			{
				stageTexture.color = lockedColor;
				
				foreach (CustomButton stageBuyButton in stageBuyButtons)
				{
					if (stageBuyButton.transform.parent.name.Remove (2) == stageTexture.gameObject.name.Remove (2))
					{
						stageBuyButton.transform.parent.gameObject.SetActive (true);
					}
				}
			}
		}
	}
}
