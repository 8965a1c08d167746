/*
 * Keeps the unlock UI in step with the stored unlock flags and the coin balance. Locked enemies
 * are tinted and show a buy button when affordable, and the continue button appears only for an
 * unlocked selection. A purchase goes from a buy button to a confirm panel whose OK spends the
 * coins and refreshes everything. SetReferences must run before KOnEnable, since every refresh
 * reads what it binds; EnemySelectState calls them in that order on each enable.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Enemy select unlock manager.
/// </summary>
public class EnemySelectUnlockManager : MonoBehaviour 
{
    public List<CustomButton> enemyBuyButtons;
    public List<UITexture> enemyTextures;
    public List<UILabel> enemyPriceLabels;
    public CustomButton selectButton, okButton, noButton;
    public UIPanel unlockEnemyPanel;
    public UILabel coinsLabel, revivePotsLabel;
    /// <summary>
    /// Armed by a buy button; OK acts only while it is set, and both OK and No disarm it.
    /// </summary>
    public bool _isEnemyBuyButtonActive;

    public Color lockedColor;
    public Color notEnoughCoinsColor;
    /// <summary>
    /// Initializes the object.
    /// </summary>
    public void KInitialize() 
    {

    }

    /// <summary>
    /// Is this method is called whenever the component object is enabled.
    /// </summary>
    public void KOnEnable()
    {
        _isEnemyBuyButtonActive = false;
        SetLockedTextures();
        UpdateCoinAmount();
        UpdateSelectButton();
        UpdatePriceLabels();
        StartCustomButtons();
    }

    public void StartCustomButtons()
    {
        foreach(CustomButton button in enemyBuyButtons)
        {
            button.onClick += delegate(string p_name) 
            {
                // Only the buy button whose first two name characters parse to the selected
                // enemyIndex responds.
                if(int.Parse(p_name.Remove(2)) == MenusSceneManager.enemyIndex)
                {
                    SoundManager.instance.PlayButtonPressSound();
                    // The confirm panel is okButton's parent.
                    okButton.transform.parent.gameObject.SetActive(true);
                    _isEnemyBuyButtonActive = true;
                }
            };
        }
        noButton.onClick += delegate(string a) 
        {
            SoundManager.instance.PlayButtonPressSound();
            okButton.transform.parent.gameObject.SetActive(false);
            _isEnemyBuyButtonActive = false;
        };
        okButton.onClick += delegate(string a) 
        {
            if(_isEnemyBuyButtonActive)
            {
                // The enum member name is built from the index; for example, enemyIndex 7 gives
                // ENEMY7_UNLOCK_PRICE. Enum.Parse throws if no such member exists.
                int price = GamePrices.instance.GetPrice((GamePrices.PriceType) (int) Enum.Parse(typeof(GamePrices.PriceType), "ENEMY" + MenusSceneManager.enemyIndex.ToString() + "_UNLOCK_PRICE"));
                // With too few coins nothing is bought; either way the UI refreshes and the panel
                // closes.
                if(PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS) >= price)
                {
                    EnemyInfo.instance.SetEnemyInfo((EnemyInfo.EnemyInfoType) (int) Enum.Parse(typeof(EnemyInfo.EnemyInfoType), "ENEMY" + MenusSceneManager.enemyIndex.ToString() + "_UNLOCKED"), 1);
                    PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS) - price);
                    EnemyInfo.instance.CheckAchievementUnlockAllOpponents();
                    CharInfo.instance.CheckAchievementUnlockAllContent();

                    SoundManager.instance.PlayUnlockItemSound();
                }
                else
                {
                    SoundManager.instance.PlayButtonPressSound();
                }
                SetLockedTextures();
                UpdateCoinAmount();
                UpdateSelectButton();
                UpdatePriceLabels();
                okButton.transform.parent.gameObject.SetActive(false);
                _isEnemyBuyButtonActive = false;
            }
        };
    }

    public void UpdateCoinAmount()
    {
        coinsLabel.text = PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS).ToString("n0");
        revivePotsLabel.text = PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.REVIVE_POTIONS_COUNT).ToString("n0");
    }

    public void UpdatePriceLabels()
    {
        int coins = PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS);
        
        // Label i shows the price whose type has underlying value i+38, so label 0 reads type 38;
        // buy button i is paired with it by index.
        for(int i = 0; i < enemyPriceLabels.Count; i++)
        {
            enemyPriceLabels[i].text = GamePrices.instance.GetPrice((GamePrices.PriceType)(i+38)).ToString("n0");
            // The text is parsed back, and float.Parse accepts the group separators that n0 adds.
            // A price above the balance hides the buy button.
            if (float.Parse(enemyPriceLabels[i].text) > coins)
            {
                enemyPriceLabels[i].color = notEnoughCoinsColor;
                enemyBuyButtons[i].gameObject.SetActive(false);
            }
            else
            {
                enemyPriceLabels[i].color = Color.white;
                enemyBuyButtons[i].gameObject.SetActive(true);
            }
        }
    }

    public void UpdateSelectButton()
    {
        string enemyUnlockString = "ENEMY" + MenusSceneManager.enemyIndex.ToString() + "_UNLOCKED";
        // Any value above 0 counts as unlocked.
        if(EnemyInfo.instance.GetEnemyInfo((EnemyInfo.EnemyInfoType) (int) Enum.Parse(typeof(EnemyInfo.EnemyInfoType), enemyUnlockString)) > 0) // Updating if it is locked
        {
            selectButton.gameObject.SetActive(true);
        }
        else
        {
            selectButton.gameObject.SetActive(false);
        }
    }

    public void SetReferences(EnemySelectReferences p_references)
    {
        // Rebuilt on each enable, in enemyButtons order, from the UITexture on each enemy button.
        enemyTextures.Clear();
        foreach(CustomButton button in p_references.enemyButtons)
        {
            enemyTextures.Add(button.gameObject.GetComponent<UITexture>());
        }
        enemyPriceLabels = p_references.enemyPriceLabels;
        enemyBuyButtons = p_references.enemyBuyButtons;
        // The continue button doubles as the select button.
        selectButton = p_references.continueButton;
        okButton = p_references.okButton;
        noButton = p_references.noButton;
        unlockEnemyPanel = p_references.unlockEnemyPanel;
        coinsLabel = p_references.coinsLabel;
        revivePotsLabel = p_references.revivePotsLabel;
    }
    
    /// <summary>
    /// Special textures for the enemies that are not selectable.
    /// </summary>
    public void SetLockedTextures()
    {
        foreach(UITexture enemyTexture in enemyTextures)
        {
            // The enemy number is the name after its first eight characters; parsing it to int and
            // back drops any leading zeros.
            string enemyUnlockString = "ENEMY" + int.Parse(enemyTexture.gameObject.name.Remove(0,8)) + "_UNLOCKED";
            
            if(EnemyInfo.instance.GetEnemyInfo((EnemyInfo.EnemyInfoType) (int) Enum.Parse(typeof(EnemyInfo.EnemyInfoType), enemyUnlockString)) > 0) // Updating if it is locked
            {
                enemyTexture.color = Color.white;
                foreach(CustomButton buyButton in enemyBuyButtons)
                {
                    // A buy button belongs to an enemy when its parent's name after six characters
                    // equals the texture's name after eight. Its parent is shown or hidden here,
                    // while UpdatePriceLabels toggles the button itself, so it appears only when
                    // the enemy is locked and affordable.
                    if(buyButton.transform.parent.name.Remove(0,6)==enemyTexture.gameObject.name.Remove(0,8))
                    {
                        buyButton.transform.parent.gameObject.SetActive(false);
                    }
                }
            }
            else // Locked Texture
            {
                enemyTexture.color = lockedColor;

                foreach(CustomButton buyButton in enemyBuyButtons)
                {
                    if(buyButton.transform.parent.name.Remove(0,6)==enemyTexture.gameObject.name.Remove(0,8))
                    {
                        buyButton.transform.parent.gameObject.SetActive(true);
                    }
                }
            }
        }
    }
}
