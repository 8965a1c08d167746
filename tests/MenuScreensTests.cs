/*
 * Drives the title's opponent, arena, store, options and achievements screens through the host,
 * clicking, tapping and dragging as a player would and checking the printed screen and the saved
 * prefs. Two helpers reach the opponent and arena screens by the same clicks, so each test starts
 * from a known selection and coin balance. The last two groups check that store buttons lead back
 * to the screen they came from, and that presses made during a screen's slide-in are dropped.
 */
using Xunit;

/// <summary>The opponent, arena, store, options and achievements screens' jobs (issue 6), played through the host.</summary>
public class MenuScreensTests
{
	/// <summary>Arcade, Avarin selected: the opponent select screen, opponent 2 selected, 5,500 coins.</summary>
	static Player EnemySelect()
	{
		// The default seed and prefs give the 5,500 coins the buy tests start from.
		Player p = new Player();
		p.Do("click arcadeButton", "wait 1", "click selectButton", "wait 1");
		return p;
	}

	/// <summary>Opponent 1 taken on to the arena select screen, arena 1 selected.</summary>
	static Player StageSelect()
	{
		Player p = EnemySelect();
		p.Do("click 1_Enemy_1", "wait 1", "click continueButton", "wait 1");
		return p;
	}

	[Fact]
	public void OpponentSelectChangesRowsSelectsScrollsAndGoesOn()
	{
		Player p = EnemySelect();
		// The level label reads 6 for the opponent first shown.
		Assert.Contains("enemyLevelLabel: \"6\"", p.screen);
		// Down moves to the next row of opponents.
		Assert.Contains("floorStormerNameTexture=floorStormerName", p.Do("click downButton", "wait 1"));
		// Row 2's fifth opponent is now centred at (480,380).
		Assert.Contains("2_Enemy_5 (480,380)", p.screen);
		Assert.Contains("weaknessTexture=WeaponSprites/wpLyra", p.Do("click upButton", "wait 1"));
		// A tap right of centre brings opponent 3 to the middle, which is locked, so there is no
		// continue button.
		p.Do("tap 720 380", "wait 1");
		Assert.Contains("1_Enemy_3 (480,380)", p.screen);
		Assert.Contains("tier3Texture=tier3", p.screen);
		Assert.DoesNotContain("continueButton", p.screen);
		// A 400 px drag to the right moves back one, to opponent 2.
		p.Do("drag 300 380 700 380", "wait 1");
		Assert.Contains("1_Enemy_2 (480,380)", p.screen);
		// Clicking the unlocked opponent 1 gives the continue button.
		Assert.Contains("continueButton", p.Do("click 1_Enemy_1", "wait 1"));
		// Back steps through the screens in order, and none reports an error.
		Assert.Contains("[menus: STAGE_SELECT]", p.Do("click continueButton", "wait 1"));
		Assert.Contains("[menus: ENEMY_SELECT]", p.Do("click backButton", "wait 1"));
		Assert.Contains("[menus: CHARACTER_SELECT]", p.Do("click backButton", "wait 1"));
		Assert.DoesNotContain("errors", p.screen);
	}

	[Fact]
	public void BuyingAnOpponentTakesItsPriceAndUnlocksIt()
	{
		Player p = EnemySelect();
		// The buy button asks for confirmation; no closes the dialog without buying.
		Assert.Contains("okButton", p.Do("click 02_Buy"));
		Assert.DoesNotContain("okButton", p.Do("click noButton"));
		p.Do("click 02_Buy", "click okButton");
		// Opponent 2 costs 500: 5,500 down to 5,000, shown with a group separator.
		Assert.Equal(5000, p.Pref("COINS"));
		Assert.Equal(1, p.Pref("ENEMY2_UNLOCKED"));
		Assert.Contains("coinsLabel: \"5,000\"", p.screen);
		Assert.Contains("continueButton", p.screen);
		Assert.DoesNotContain("02_Buy", p.screen);
	}

	[Fact]
	public void AnUnlockedOpponentHasNoBuyButton()
	{
		string screen = EnemySelect().screen;
		Assert.Contains("1_Enemy_1", screen);
		Assert.DoesNotContain("01_Buy", screen);
	}

	[Fact]
	public void AnOpponentDearerThanTheCoinsCannotBeBought()
	{
		Player p = EnemySelect();
		// Two downs reach the third row.
		p.Do("click downButton", "wait 1", "click downButton", "wait 1");
		Assert.Contains("07_Buy", p.screen);
		// The click finds no button for opponent 8, so its buy never opens and the unlock flag
		// stays 0.
		Assert.Contains("no button 08_Buy", p.Do("click 08_Buy"));
		Assert.Equal(0, p.Pref("ENEMY8_UNLOCKED"));
	}

	[Fact]
	public void ArenaSelectSnapsSelectsAndLoadsTheMatch()
	{
		Player p = StageSelect();
		Assert.Contains("selectButton", p.screen);
		// Dragging left by 300 snaps arena 2 to the centre; it is locked, so the select button
		// goes.
		p.Do("drag 600 360 300 360", "wait 2");
		Assert.Contains("02_Arena (480,360)", p.screen);
		Assert.DoesNotContain("selectButton", p.screen);
		// A tap near the left edge moves back to arena 1 and brings the select button back.
		Assert.Contains("selectButton", p.Do("tap 80 360", "wait 1"));
		Assert.Contains("01_Arena (480,360)", p.screen);
		// Selecting an arena loads level 1, the game scene.
		Assert.Contains("load level 1", p.Do("click selectButton", "wait 1"));
	}

	[Fact]
	public void BuyingAnArenaTakesItsPriceAndUnlocksIt()
	{
		Player p = StageSelect();
		// Arena 2 also costs 500.
		p.Do("drag 600 360 300 360", "wait 2", "click 02_Buy", "click okButton");
		Assert.Equal(5000, p.Pref("COINS"));
		Assert.Equal(1, p.Pref("STAGE2_UNLOCKED"));
		Assert.Contains("selectButton", p.screen);
		Assert.DoesNotContain("02_Buy", p.screen);
	}

	[Fact]
	public void StoreBrowsesAndAsksBillingForTheShownItem()
	{
		Player p = new Player();
		p.Do("click storeButton", "wait 1");
		Assert.Contains("itemPriceLabel: \"$ 0.99\"", p.screen);
		// A tap right of centre moves to the next item and its price.
		Assert.Contains("03_StarPackLarge=storeLargeCoins (480,380)", p.Do("tap 880 380", "wait 1"));
		Assert.Contains("itemPriceLabel: \"$ 4.99\"", p.screen);
		// A 450 px drag left moves several items along.
		Assert.Contains("06_XPBoost=store2xp7days (480,380)", p.Do("drag 700 200 250 200", "wait 2"));
		Assert.Contains("itemDescriptionLabel: \"Use these to level up your character much faster\" | itemPriceLabel: \"$ 2.99\"", p.screen);
		// With billing not paying, the purchase is reported but the boost flag stays 0.
		Assert.Contains("billing: purchase double_xp_7_days (not paid)", p.Do("click buyButton"));
		Assert.Equal(0, p.Pref("IS_DOUBLE_EXP_ACTIVE"));
		Assert.Contains("[menus: TITLE_SCREEN]", p.Do("click backButton", "wait 1"));
	}

	[Fact]
	public void AStoreSwipeOfAWholeTurnSnapsToAnItem()
	{
		Player p = new Player();
		// Two full 940 px drags and a 300 px one. The slide must settle on an item without errors.
		p.Do("click storeButton", "wait 1", "drag 10 200 950 200", "drag 10 200 950 200", "drag 10 200 310 200");
		Assert.DoesNotContain("errors", p.Do("wait 3"));
		Assert.Contains("11_RevivePotionLarge=storeLargeRevive (480,380)", p.screen);
	}

	[Fact]
	public void APaidStorePurchaseIsCreditedAndConsumed()
	{
		Player p = new Player();
		// Makes the test billing pay, so the purchase goes through to consumption.
		p.Set("GoogleIAB", "paysForTests", true);
		p.Do("click storeButton", "wait 1", "click 03_StarPackLarge", "wait 1");
		Assert.Contains("billing: consume large_star_coin_pack", p.Do("click buyButton"));
		// The large pack adds 30,000 to the 5,500 coins.
		Assert.Equal(35500, p.Pref("COINS"));
		Assert.Contains("coinsLabel: \"35,500\"", p.screen);
	}

	[Fact]
	public void ReopenedStoreBillsItemOneAsShown()
	{
		Player p = new Player();
		// Shows item 5, leaves, and reopens the store.
		p.Do("click storeButton", "wait 1", "click 05_StarPackXXL", "wait 1", "click backButton", "wait 1", "click storeButton", "wait 1");
		// The reopened store shows item one, and buy bills that item.
		Assert.Contains("purchase small_star_coin_pack", p.Do("click buyButton"));
	}

	[Fact]
	public void OptionsLikeRewardsOnceAndSiteOpens()
	{
		Player p = new Player();
		p.Do("click optionsButton", "wait 1");
		// The like button opens its page and disappears at once.
		Assert.Contains("open URL https://www.facebook.com/sampletitlepage?ref=profile", p.Do("click likeButton"));
		Assert.DoesNotContain("likeButton", p.screen);
		Assert.Contains("open URL http://www.sampletitle.example", p.Do("click siteButton"));
		Assert.Contains("[menus: TITLE_SCREEN]", p.Do("click backButton", "wait 1"));
		// It stays gone on reopening the options.
		Assert.DoesNotContain("likeButton", p.Do("click optionsButton", "wait 1"));
		// The like paid 1,500 once: 5,500 + 1,500 = 7,000.
		Assert.Equal(7000, p.Pref("COINS"));
	}

	[Fact]
	public void AchievementsHideThePatchOfEachUnlockedOne()
	{
		// The before hook sets the pref in the fresh copy before the session starts.
		Player p = new Player(before: q => q.SetPref("UNLOCK_ALL_ARENAS", 1));
		p.Do("click achievementsButton", "wait 1");
		// The unlocked achievement loses its patch and shows its badge, while a locked one keeps
		// its patch.
		Assert.DoesNotContain("UNLOCK_ALL_ARENAS=patch", p.screen);
		Assert.Contains("UNLOCK_ALL_ARENASBadge=UNLOCK_ALL_ARENAS", p.screen);
		Assert.Contains("UNLOCK_ALL_OPPONENTS=patch", p.screen);
		Assert.Contains("[menus: TITLE_SCREEN]", p.Do("click backButton", "wait 1"));
	}

	[Fact]
	public void EachScreensStoreButtonOpensTheStoreAndBackReturns()
	{
		Player p = StageSelect();
		// Back from the store returns to the screen that opened it, then to the one before that.
		Assert.Contains("[menus: STORE_SCREEN]", p.Do("click storeButton", "wait 1"));
		Assert.Contains("[menus: STAGE_SELECT]", p.Do("click backButton", "wait 1"));
		Assert.Contains("[menus: ENEMY_SELECT]", p.Do("click backButton", "wait 1"));
		p.Do("click storeButton", "wait 1");
		Assert.Contains("[menus: ENEMY_SELECT]", p.Do("click backButton", "wait 1"));
		foreach (string screen in new[] { "options", "achievements" })
		{
			p = new Player();
			p.Do("click " + screen + "Button", "wait 1", "click storeButton", "wait 1");
			// Options and achievements also get back from the store to themselves.
			Assert.Contains("[menus: " + (screen == "options" ? "OPTION" : "ACHIEVEMENTS"), p.Do("click backButton", "wait 1"));
		}
	}

	[Theory]
	[InlineData("optionsButton", "[menus: OPTION_SCREEN]")]
	[InlineData("achievementsButton", "[menus: ACHIEVEMENTS_SCREEN]")]
	[InlineData("storeButton", "[menus: STORE_SCREEN]")]
	public void ButtonsPressedWhileAScreenSlidesAreIgnoredWithoutADialog(string p_button, string p_screen)
	{
		Player p = new Player();
		// The click is made 0.5 s into the screen's 1 s slide.
		p.Do("click " + p_button, "wait 0.5");
		// Back pressed during the slide is ignored, and no loading dialog is shown.
		Assert.DoesNotContain("progress 'Loading...' shown", p.Do("click backButton"));
		Assert.Contains(p_screen, p.Do("wait 1"));
		// After 0.8 s of the slide back to the title, pressing the same button is ignored too.
		p.Do("click backButton", "wait 0.8");
		Assert.DoesNotContain("progress 'Loading...' shown", p.Do("click " + p_button));
		Assert.Contains("[menus: TITLE_SCREEN]", p.Do("wait 1"));
	}

	[Fact]
	public void OpponentAndArenaButtonsPressedWhileTheScreenSlidesAreIgnored()
	{
		Player p = new Player();
		// Half a second into the opponent screen's slide.
		p.Do("click arcadeButton", "wait 1", "click selectButton", "wait 0.5");
		Assert.DoesNotContain("progress 'Loading...' shown", p.Do("click backButton"));
		// The same check on the arena screen's slide.
		p.Do("wait 1", "click 1_Enemy_1", "wait 1", "click continueButton", "wait 0.5");
		Assert.DoesNotContain("progress 'Loading...' shown", p.Do("click backButton"));
		// Once settled, back and store work again from each screen.
		Assert.Contains("[menus: ENEMY_SELECT]", p.Do("wait 1", "click backButton", "click storeButton", "wait 1"));
		Assert.Contains("[menus: CHARACTER_SELECT]", p.Do("click backButton", "click storeButton", "wait 1"));
	}
}
