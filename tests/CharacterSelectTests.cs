/*
 * Drives the character select screen through the Player host with text commands: "click" a button
 * by name, "wait" some seconds, "drag" between two points. Tests assert on what Do returns and on
 * p.screen, and seed or read saved values with SetPref and Pref. The before callback sets
 * MenusSceneManager fields by name. Avarin comes up first by default, so the skill and upgrade
 * tests read his saved values.
 */
using Xunit;

/// <summary>The character select screen's jobs (issue 5), played through the host.</summary>
public class CharacterSelectTests
{
	/// <summary>
	/// The one-second wait lets the slide-in finish, since clicks during it are dropped (see the
	/// last test).
	/// </summary>
	static Player Open(string p_mode = "arcadeButton", int p_coins = 5000)
	{
		Player p = new Player();
		p.SetPref("COINS", p_coins);
		p.Do("click " + p_mode, "wait 1");
		return p;
	}

	[Fact]
	public void ButtonsAndDragsBrowseAndTheScreenFollows()
	{
		Player p = Open();
		// Down steps from Avarin to Lyra, who is locked, so her price shows and selectButton does
		// not; moving y from 500 to 200 steps back to Avarin, like upButton.
		Assert.Contains("nameLabel: \"Lyra\"", p.Do("click downButton", "wait 2"));
		Assert.Contains("priceLabel: \"10,000\"", p.screen);
		Assert.Contains("levelLabel: \"5\"", p.screen);
		Assert.Contains("damage3=skillMark", p.screen);
		Assert.Contains("weaponUpgradeButton=WeaponUpgrade/upgradeWeapon01-lyra", p.screen);
		Assert.DoesNotContain("selectButton", p.screen);
		Assert.Contains("nameLabel: \"Avarin\"", p.Do("drag 240 500 240 200", "wait 2"));
		Assert.Contains("Avarin (240,320)", p.screen);
		Assert.Contains("selectButton", p.screen);
	}

	[Fact]
	public void BrowsingWrapsAroundAtBothEnds()
	{
		Player p = Open();
		// Up from the first character wraps to the last, Tevora, and down wraps back; a drag of
		// only 50 pixels, y 300 to 350, steps forward.
		Assert.Contains("nameLabel: \"Tevora\"", p.Do("click upButton", "wait 2"));
		Assert.Contains("nameLabel: \"Avarin\"", p.Do("click downButton", "wait 2"));
		Assert.Contains("Tevora (240,320)", p.Do("drag 240 500 240 200", "wait 2"));
		Assert.Contains("Avarin (240,320)", p.Do("drag 240 300 240 350", "wait 2"));
	}

	[Fact]
	public void OpeningOnALockedCharacterHidesSelectAndStepsGoOnFromIt()
	{
		// The screen opens on the preset Grake, and down steps on from him to Kovar.
		Player p = new Player(before: q => q.Set("MenusSceneManager", "characterName", "Grake"));
		Assert.Contains("nameLabel: \"Grake\"", p.Do("click arcadeButton", "wait 1"));
		Assert.DoesNotContain("selectButton", p.screen);
		Assert.Contains("nameLabel: \"Kovar\"", p.Do("click downButton", "wait 2"));
	}

	[Fact]
	public void BuyingACharacterTakesItsPrice()
	{
		Player p = Open(p_coins: 20000);
		// Lyra costs 10,000: 20,000 coins less her price leaves the asserted 10,000. The no button
		// closes the dialog without buying.
		p.Do("click downButton", "wait 2", "click buyButton");
		Assert.DoesNotContain("okCharacterButton", p.Do("click noCharacterButton"));
		Assert.Contains("selectButton", p.Do("click buyButton", "click okCharacterButton"));
		Assert.Equal(1, p.Pref("LyraAVAILABLE"));
		Assert.Equal(10000, p.Pref("COINS"));
		Assert.DoesNotContain("buyButton", p.screen);
	}

	[Fact]
	public void TooFewCoinsBuyNothing()
	{
		Player p = Open(p_coins: 20000);
		p.Do("click downButton", "wait 2", "click buyButton");
		// Coins drop to 9,999, one short of 10,000, after the dialog opened, so the price is
		// checked on confirm; Lyra stays locked and her upgrades stay unoffered.
		p.SetPref("COINS", 9999);
		Assert.DoesNotContain("okCharacterButton", p.Do("click okCharacterButton"));
		Assert.Equal(0, p.Pref("LyraAVAILABLE"));
		Assert.Equal(9999, p.Pref("COINS"));
		Assert.DoesNotContain("buyButton", p.screen);
		Assert.DoesNotContain("weaponBuyButton", p.Do("click weaponUpgradeButton", "wait 1"));
	}

	[Fact]
	public void UpgradesAreBoughtWithCoinsAndRaiseSkills()
	{
		Player p = Open(p_coins: 20000);
		// Four purchases take 17,500 of 20,000 coins; the outfit alone costs 7,500 (12,500 left in
		// the next test), so both weapon upgrades and the accessory take 10,000 together.
		foreach (string item in new[] { "weapon", "weapon", "outfit", "acessory" })
		{
			Assert.Contains(item + "BuyButton", p.Do("click " + item + "UpgradeButton", "wait 1"));
			p.Do("click " + item + "BuyButton", "click okCharacterButton", "wait 1");
		}
		Assert.Equal(2500, p.Pref("COINS"));
		Assert.Equal(5, p.Pref("AvarinDAMAGE_SKILL"));
		Assert.Equal(3, p.Pref("AvarinHEALTH_SKILL"));
		Assert.Equal(3, p.Pref("AvarinLUCK_SKILL"));
		foreach (string picture in new[] { "Bagde=weaponBadge", "Bagde=outfitBadge", "Bagde=acessoryBadge", "Acessory=PlayerSprites/Avarin-Acessory",
		                                   "Outfit=PlayerSprites/Avarin-Outfit", "Weapon1=PlayerSprites/Avarin-Weapon1", "Weapon2=PlayerSprites/Avarin-Weapon2" })
		{
			Assert.Contains(picture, p.screen);
		}
	}

	[Fact]
	public void AnUpgradeBoughtWhileItsButtonSlidesCannotBeBoughtAgain()
	{
		Player p = Open(p_coins: 20000);
		// The buy is clicked 0.4 s into the button's slide; one purchase of 7,500 goes through and
		// no second one is offered.
		p.Do("click outfitUpgradeButton", "wait 0.4", "click outfitBuyButton", "click okCharacterButton", "wait 1");
		Assert.DoesNotContain("outfitBuyButton", p.screen);
		Assert.Equal(12500, p.Pref("COINS"));
		Assert.Equal(3, p.Pref("AvarinHEALTH_SKILL"));
	}

	[Fact]
	public void SkillPointIsSpentOnConfirm()
	{
		Player p = Open();
		// The skill button only previews; okSkillButton spends the point, leaving 2.
		Assert.Contains("skillUpTextTexture=luckSkillUpText", p.Do("click luckSkillButton"));
		Assert.Contains("luck1=skillMark", p.Do("click okSkillButton"));
		Assert.Contains("skillPointsLabel: \"2\"", p.screen);
		Assert.Equal(1, p.Pref("AvarinLUCK_SKILL"));
		Assert.Equal(2, p.Pref("AvarinSKILL_POINTS"));
	}

	[Fact]
	public void SkillsStopAtFifteen()
	{
		Player p = new Player();
		p.SetPref("COINS", 2000);
		// Health at the cap of 15 offers no confirm, and a weapon upgrade from damage 14 ends at
		// 15.
		p.SetPref("AvarinHEALTH_SKILL", 15);
		p.SetPref("AvarinDAMAGE_SKILL", 14);
		p.Do("click arcadeButton", "wait 1");
		Assert.DoesNotContain("okSkillButton", p.Do("click healthSkillButton"));
		p.Do("click weaponUpgradeButton", "wait 1", "click weaponBuyButton", "click okCharacterButton");
		Assert.Equal(15, p.Pref("AvarinDAMAGE_SKILL"));
	}

	[Fact]
	public void NoPointsLeftOpensNoSkillPanel()
	{
		Player p = new Player();
		p.SetPref("AvarinSKILL_POINTS", 0);
		p.Do("click arcadeButton", "wait 1");
		Assert.DoesNotContain("TempSkill", p.screen);
		Assert.DoesNotContain("okSkillButton", p.Do("click damageSkillButton"));
	}

	[Fact]
	public void LevelUpMessageClosesWithItsButton()
	{
		// While the level-up message shows, selectButton keeps the screen on CHARACTER_SELECT.
		Player p = new Player(before: q => q.Set("MenusSceneManager", "willShowLevelUpMassage", true));
		Assert.Contains("levelUpMessage: \"Level up!\"", p.Do("click arcadeButton", "wait 1"));
		Assert.Contains("[menus: CHARACTER_SELECT]", p.Do("click selectButton", "wait 1"));
		Assert.DoesNotContain("Level up!", p.Do("click levelUpOkButton"));
		Assert.False((bool)p.Get("MenusSceneManager", "willShowLevelUpMassage"));
	}

	/// <summary>
	/// Arcade goes on to enemy select within the menus, endurance loads level 1.
	/// </summary>
	[Theory]
	[InlineData("arcadeButton", "[menus: ENEMY_SELECT]")]
	[InlineData("enduranceButton", "load level 1")]
	public void SelectGoesOnByMatchType(string p_mode, string p_next)
	{
		Assert.Contains(p_next, Open(p_mode).Do("click selectButton", "wait 1"));
	}

	[Fact]
	public void BackAndStoreLeaveAndStoreComesBack()
	{
		Player p = Open();
		Assert.Contains("[menus: STORE_SCREEN]", p.Do("click storeButton", "wait 1"));
		Assert.Contains("[menus: CHARACTER_SELECT]", p.Do("click backButton", "wait 1"));
		Assert.Contains("[menus: TITLE_SCREEN]", p.Do("click backButton", "wait 1"));
	}

	[Fact]
	public void ButtonsPressedWhileTheScreenSlidesAreIgnoredWithoutADialog()
	{
		Player p = new Player();
		// Half a second in, back is dropped without the loading dialog; once settled, a store
		// click right after back does not take over from the title.
		p.Do("click arcadeButton", "wait 0.5");
		Assert.DoesNotContain("progress 'Loading...' shown", p.Do("click backButton"));
		Assert.Contains("[menus: TITLE_SCREEN]", p.Do("wait 1", "click backButton", "click storeButton", "wait 1"));
	}
}
