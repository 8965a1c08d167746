// Builds the game scene (level 1) as its scene and prefab files would hold it: the camera, the NGUI
// root, GameSceneManager with its four states, the match's managers with their widgets, and the
// star, pattern, damage label and in-game message prefabs. NGUI positions are in screen pixels
// from the centre (the root's scale is 0.01); the stars' world is in units of 100 pixels.
using UnityEngine;
using B = Build;

/// <summary>
/// Build creates the game scene's roots in order: the camera, EasyTouch, UIRoot, and
/// GameSceneManager with its four states registered as game, won, lost and pause. Build then equips
/// the game state: stars first, then input with its drag area, then the HUD from Gui. After that
/// come the match managers and the match-type UI, which reuses widgets that Gui made, so Gui must
/// run first. Results and Achievements add hidden screens under UIRoot, and every object under
/// UIRoot then goes to layer 5. Prefab roots (star, pattern, damage label, in-game message) are
/// built as scene roots and then handed to Build.Prefab.
/// </summary>
public static class GameScene
{
	public static void Build()
	{
		// The camera sits 10 units back on z, so the stars at z 0 and the drag area at z 1 are in
		// front of it.
		B.Go("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		B.Go("EasyTouch").AddComponent<EasyTouch>();
		Transform ui = B.Go("UIRoot").transform;
		// A scale of 0.01 turns NGUI pixel positions into world units. For example, a widget at x
		// -430 lies at -4.3.
		ui.localScale = new Vector3(0.01f, 0.01f, 0.01f);

		GameSceneManager scene = B.Add<GameSceneManager>("GameSceneManager");
		GameState game = Part<GameState>(scene.transform);
		WonMatchState won = Part<WonMatchState>(scene.transform);
		LostMatchState lost = Part<LostMatchState>(scene.transform);
		PauseMatchState pause = Part<PauseMatchState>(scene.transform);
		// The states are listed in the order game, won, lost, pause.
		scene.states.AddRange(new KState<GameSceneManager.State>[] { game, won, lost, pause });

		Transform g = game.transform;
		game.starsManager = Stars(g);
		game.deviceManager = Part<DeviceManager>(g);
		game.inputManager = Part<InputManager>(g);
		game.inputManager.dragAreaManager = Part<DragAreaManager>(g);
		GameObject dragArea = game.inputManager.dragAreaManager.gameObject;
		// The drag area sits at z 1, behind the stars at z 0. Its 9.6 x 6.4 collider equals 960 x
		// 640 pixels at 100 pixels per unit. It starts inactive.
		dragArea.transform.position = new Vector3(0, 0, 1);
		B.Tappable(dragArea, 9.6f, 6.4f);
		dragArea.SetActive(false);

		// The arcade and endurance player widgets each get their own bottom-left anchor.
		Transform topRight = B.Add<UIAnchor>("topRightAnchor", ui).transform;
		Transform bottomLeft = B.Add<UIAnchor>("bottomLeftAnchorArcade", ui).transform;
		Transform bottomLeftEndurance = B.Add<UIAnchor>("bottomLeftAnchorEndurance", ui).transform;
		game.guiManager = Gui(g, ui, topRight, bottomLeft, bottomLeftEndurance);

		MatchManager match = game.matchManager = Part<MatchManager>(g);
		match.arcadeMatch = Part<ArcadeMatch>(match.transform);
		match.arcadeMatch.asteroidDamage = 1;
		match.arcadeMatch.blackholeDamage = 1;
		match.enduranceMatch = Part<EnduranceMatch>(match.transform);
		match.comboManager = Part<ComboManager>(match.transform);
		match.playerCharacter = Part<PlayerCharacter>(match.transform);
		match.enemyCharacter = Part<EnemyCharacter>(match.transform);
		// The weapon button sits under the arcade anchor at (-330, -260), the same spot as Gui's
		// weaponBackground and weaponSprite.
		match.weaponButton = B.Button("weaponButton", bottomLeft, -330, -260, 70, 70);

		MatchTypeUIManager types = game.matchTypeUIManager = Part<MatchTypeUIManager>(g);
		// These fields point at widgets that Gui already built, not at new ones.
		types.characterWeaponBackground = game.guiManager.specialBarManager.weaponBackground;
		types.characterWeaponSprite = game.guiManager.playerWeaponSprite.uiTexture;
		types.enduranceTimeBar = game.guiManager.timeBarManager.enduranceTimeBar.gameObject;
		// This retrieves the UIAnchor components added when the anchors were created.
		types.topRightAnchor = topRight.GetComponent<UIAnchor>();
		types.bottomLeftAnchorArcade = bottomLeft.GetComponent<UIAnchor>();
		types.bottomLeftAnchorEndurance = bottomLeftEndurance.GetComponent<UIAnchor>();

		Results(ui, won, lost, pause);
		Achievements(ui);
		// Runs last so that the widgets from Gui, Results and Achievements all exist before their
		// layer is set.
		foreach (GameObject go in ui.gameObject.Subtree())
		{
			go.layer = 5;
		}
	}

	static T Part<T>(Transform p_parent) where T : Component
	{
		// Each part is named after its component type, e.g. "MatchManager", and sits at its
		// parent's origin.
		return B.Add<T>(typeof(T).Name, p_parent);
	}

	static Transform At(string p_name, Transform p_parent, float p_x, float p_y)
	{
		// Makes an empty marker transform, used as a tween start, end or hit position.
		return B.Go(p_name, p_parent, p_x, p_y).transform;
	}

	static UISprite Picture(string p_name, Transform p_parent, float p_x, float p_y, string p_sprite)
	{
		UISprite sprite = B.Add<UISprite>(p_name, p_parent, p_x, p_y);
		sprite.spriteName = p_sprite;
		return sprite;
	}

	static Color Rgba(float p_r, float p_g, float p_b, float p_a)
	{
		return new Color(p_r, p_g, p_b, p_a);
	}

	/// <summary>The stars' managers, the 31 star sprites and the star and pattern prefabs.</summary>
	static StarsManager Stars(Transform p_parent)
	{
		StarsManager stars = Part<StarsManager>(p_parent);
		StarStateHandler states = stars.starStateHandler = Part<StarStateHandler>(stars.transform);
		// The arcade chances add up to 100: 60 + 5 × 6 + 2 × 5. The endurance chances set here
		// also add up to 100: 70 + 10 + 10 + 5 + 5.
		states.noneChanceArcade = 60;
		states.damageChanceArcade = states.healthChanceArcade = states.pointsChanceArcade = 6;
		states.specialChanceArcade = states.timeChanceArcade = 6;
		states.asteroidChanceArcade = states.blackholeChanceArcade = 5;
		states.noneChanceEndurance = 70;
		states.pointsChanceEndurance = states.timeChanceEndurance = 10;
		states.asteroidChanceEndurance = states.blackholeChanceEndurance = 5;
		states.starBonusOnScreen = new bool[6];
		string[] kinds = { "star", "damage", "health", "points", "special", "time" };
		// Slots 0–15 hold grow1..grow16. Slots 16–27 hold each kind followed by its "-selected"
		// sprite, so for k = 2, "health" is at 20 and "health-selected" at 21. Slots 28–30 hold
		// asteroid, blackhole and dead, for 31 in all.
		Sprite[] sprites = new Sprite[31];
		for (int i = 0; i < 16; i++)
		{
			sprites[i] = new Sprite { name = "grow" + (i + 1) };
		}
		for (int k = 0; k < kinds.Length; k++)
		{
			sprites[16 + 2 * k] = new Sprite { name = kinds[k] };
			sprites[17 + 2 * k] = new Sprite { name = kinds[k] + "-selected" };
		}
		sprites[28] = new Sprite { name = "asteroid" };
		sprites[29] = new Sprite { name = "blackhole" };
		sprites[30] = new Sprite { name = "dead" };
		states.starSprites = sprites;

		GameObject star = B.Go("Star");
		Star s = star.AddComponent<Star>();
		// The star prefab starts showing the "dead" sprite from slot 30.
		star.AddComponent<SpriteRenderer>().sprite = sprites[30];
		star.AddComponent<LineRenderer>().material.mainTexture = new Texture2D { name = "line" };
		// The collider is 0.3 x 0.3 units, 30 pixels square, and starts disabled.
		B.Tappable(star, 0.3f, 0.3f).enabled = false;
		for (int i = 0; i < 8; i++)
		{
			// Eight names: i = 0 gives "pulse", and i = 1..7 give "pulse3".."pulse9".
			s.pulseTextureList.Add(new Sprite { name = i == 0 ? "pulse" : "pulse" + (i + 2) });
		}
		s.pulseRenderer = B.Add<SpriteRenderer>("Pulse", star.transform);
		s.pulseRenderer.sprite = s.pulseTextureList[0];
		// The pulse child shows the first pulse sprite and starts inactive.
		s.pulseRenderer.gameObject.SetActive(false);
		stars.starPrefab = B.Prefab(star);
		stars.starScaleOnIphone = Vector3.one;

		StarPatternManager patterns = stars.starPatternManager = Part<StarPatternManager>(stars.transform);
		// The destinations lie 6 units (600 px) up and down and 8 units (800 px) left and right of
		// the pattern manager.
		patterns.destinyUp = At("destinyUp", patterns.transform, 0, 6);
		patterns.destinyRight = At("destinyRight", patterns.transform, 8, 0);
		patterns.destinyDown = At("destinyDown", patterns.transform, 0, -6);
		patterns.destinyLeft = At("destinyLeft", patterns.transform, -8, 0);
		patterns.baseTransform = At("baseTransform", patterns.transform, 0, 0);
		// The pattern is built as a scene root with its base marker and then turned into a prefab,
		// so it is not left under the managers.
		Pattern pattern = B.Add<Pattern>("Pattern");
		pattern.patternBaseTransform = At("PatternBase", pattern.transform, 0, 0);
		patterns.patternPrefab = B.Prefab(pattern.gameObject);
		return stars;
	}

	/// <summary>The HUD: bars, portraits, background, flash, end fade, labels, messages and tutorial.</summary>
	static GUIManager Gui(Transform p_parent, Transform p_ui, Transform p_topRight, Transform p_bottomLeft, Transform p_bottomLeftEndurance)
	{
		GUIManager gui = Part<GUIManager>(p_parent);
		// The pause button is 60 x 60 in the top-left, directly under UIRoot rather than under an
		// anchor.
		gui.pauseButton = B.Button("pauseButton", p_ui, -430, 290, 60, 60);
		gui.pointsLabel = B.Add<UILabel>("pointsLabel", p_ui, 0, 300);
		gui.highscoreLabel = B.Add<UILabel>("highscoreLabel", p_ui, 0, 240);
		Color white = Color.white, red = Rgba(1, 0, 0, 1);

		GUITimeBarManager time = gui.timeBarManager = Part<GUITimeBarManager>(p_ui);
		// The arcade bar sits under the top-right anchor and the endurance bar directly under
		// UIRoot, at the same local position. Both share begin and end markers 400 px apart.
		time.arcadeTimeBar = Picture("arcadeTimeBar", p_topRight, -200, 270, "time-bar");
		time.enduranceTimeBar = Picture("enduranceTimeBar", p_ui, -200, 270, "time-bar");
		time.arcadeBegin = time.enduranceBegin = At("timeBarBegin", p_ui, -200, 270);
		time.arcadeEnd = time.enduranceEnd = At("timeBarEnd", p_ui, 200, 270);
		// The time bar's colour runs green, then yellow, then red.
		time.startColor = Rgba(0, 1, 0, 1);
		time.midColor = Rgba(1, 1, 0, 1);
		time.endColor = red;

		GUIEnemySprite enemy = gui.enemySprite = Part<GUIEnemySprite>(p_topRight);
		// The portrait starts on the start marker at x 620 and moves to x 400. The hit marker at
		// 430 is 30 px back toward the start.
		enemy.uiTexture = B.Add<UITexture>("enemyPortrait", p_topRight, 620, 230);
		enemy.startPosition = At("enemyStart", p_topRight, 620, 230);
		enemy.endPosition = At("enemyEnd", p_topRight, 400, 230);
		enemy.tweenDestiny = At("enemyHit", p_topRight, 430, 230);
		// The entrance tween takes 1 s. Hit moves and colour flashes take 0.1 s.
		enemy.startTweenDuration = 1;
		enemy.moveTweenDuration = enemy.colorTweenDuration = 0.1f;
		enemy.beginColor = white;
		enemy.endColor = red;
		GUIEnemyHealthBarManager enemyBar = gui.enemyHealthBarManager = Part<GUIEnemyHealthBarManager>(p_topRight);
		// Enemy health spans 200 px, from full at x 300 to empty at x 100.
		enemyBar.enemyHealthBar = Picture("enemyHealthBar", p_topRight, 300, 300, "enemy-health").gameObject;
		enemyBar.enemyHealthBarFull = At("enemyHealthBarFull", p_topRight, 300, 300);
		enemyBar.enemyHealthBarEmpty = At("enemyHealthBarEmpty", p_topRight, 100, 300);
		enemyBar.tweenDuration = 0.3f;

		GUIPlayerSprite player = gui.playerSprite = Part<GUIPlayerSprite>(p_ui);
		// The first pass builds the arcade set under the arcade anchor, the second the endurance
		// set under its own anchor. layers[0] is the body, and the other three layers are children
		// at its origin. Each set's start and end markers go under that set's anchor.
		foreach (bool arcade in new[] { true, false })
		{
			string set = arcade ? "arcade" : "endurance";
			UITexture body = B.Add<UITexture>(set + "Player", arcade ? p_bottomLeft : p_bottomLeftEndurance, -620, -230);
			UITexture[] layers = { body, B.Add<UITexture>(set + "Acessory", body.transform), B.Add<UITexture>(set + "Outfit", body.transform), B.Add<UITexture>(set + "Weapon", body.transform) };
			Transform start = At(set + "PlayerStart", body.transform.parent, -620, -230), end = At(set + "PlayerEnd", body.transform.parent, -400, -230);
			if (arcade)
			{
				player.arcadeBaseTexture = layers[0];
				player.arcadeAcessoryTexture = layers[1];
				player.arcadeOutfitTexture = layers[2];
				player.arcadeWeaponTexture = layers[3];
				player.arcadeStartPosition = start;
				player.arcadeEndPosition = end;
			}
			else
			{
				player.enduranceBaseTexture = layers[0];
				player.enduranceAcessoryTexture = layers[1];
				player.enduranceOutfitTexture = layers[2];
				player.enduranceWeaponTexture = layers[3];
				player.enduranceStartPosition = start;
				player.enduranceEndPosition = end;
			}
		}
		// This marker goes under the arcade anchor, 30 px past the arcade end position.
		player.arcadeTweenDestiny = At("playerHit", p_bottomLeft, -370, -230);
		player.startTweenDuration = 1;
		player.moveTweenDuration = player.colorTweenDuration = 0.1f;
		player.beginColor = white;
		player.endColor = red;

		GUIPlayerHealthBarManager health = gui.playerHealthBarManager = Part<GUIPlayerHealthBarManager>(p_bottomLeft);
		health.healthBarTexture = Picture("playerHealthBar", p_bottomLeft, -200, -300, "player-health");
		health.playerHealthBar = health.healthBarTexture.gameObject;
		// Player health spans 200 px, from full at x -200 to empty at x -400.
		health.playerHealthBarFull = At("playerHealthBarFull", p_bottomLeft, -200, -300);
		health.playerHealthBarEmpty = At("playerHealthBarEmpty", p_bottomLeft, -400, -300);
		health.tweenDuration = 0.3f;
		health.damagedColor = red;
		GUISpecialBarManager special = gui.specialBarManager = Part<GUISpecialBarManager>(p_bottomLeft);
		// The special bar sprite is placed at its empty end (x -400). Its full marker is at x
		// -200.
		special.specialBar = Picture("specialBar", p_bottomLeft, -400, -270, "special-bar").gameObject;
		special.specialBarFull = At("specialBarFull", p_bottomLeft, -200, -270);
		special.specialBarEmpty = At("specialBarEmpty", p_bottomLeft, -400, -270);
		special.tweenDuration = 0.3f;
		special.weaponBackground = Picture("weaponBackground", p_bottomLeft, -330, -260, "character-UI-weaponbutton");
		gui.playerWeaponSprite = Part<GUIPlayerWeaponSprite>(p_bottomLeft);
		gui.playerWeaponSprite.uiTexture = B.Add<UITexture>("weaponSprite", p_bottomLeft, -330, -260);

		GUIBackGround background = gui.background = Part<GUIBackGround>(p_ui);
		background.futureBackground = B.Add<UITexture>("futureBackground", p_ui);
		background.currentBackground = B.Add<UITexture>("currentBackground", p_ui);
		// Fill only creates children for public object and widget fields still empty. The two
		// backgrounds set just above are skipped.
		B.Fill(background, background.transform);
		background.colorTweenDuration = 1;
		background.baseColor = white;
		background.destinyColor = Rgba(1, 1, 1, 0);

		GUIFlashManager flash = gui.flashManager = Part<GUIFlashManager>(p_ui);
		flash.flashTexture = B.Add<UITexture>("flash", p_ui);
		flash.flashTexture.mainTexture = new Texture2D { name = "flash" };
		// The flash starts as transparent white and tweens to 80% white in 0.1 s.
		flash.flashTexture.color = flash.tweenBaseColor = Rgba(1, 1, 1, 0);
		flash.tweenDestinyColor = Rgba(1, 1, 1, 0.8f);
		flash.colorTweenDuration = 0.1f;

		GUIEndGameFade fade = gui.endGameFade = Part<GUIEndGameFade>(p_ui);
		fade.fadeTexture = B.Add<UITexture>("endFade", p_ui);
		fade.fadeTexture.mainTexture = new Texture2D { name = "fade" };
		// The texture fades from clear to 70% black, and the message goes from transparent to
		// opaque white. Colour, alpha and wait each take 1 s.
		fade.fadeTexture.color = fade.baseColor = Rgba(0, 0, 0, 0);
		fade.destinyColor = Rgba(0, 0, 0, 0.7f);
		fade.messageLabel = B.Add<UILabel>("endMessage", p_ui);
		fade.messageLabel.color = fade.baseAlphaWhite = Rgba(1, 1, 1, 0);
		fade.destinyAlphaWhite = white;
		fade.colorTweenDuration = fade.alphaTweenDuration = fade.waitDuration = 1;

		GUIDamageLabelsManager damage = gui.damageLabelManager = Part<GUIDamageLabelsManager>(p_ui);
		damage.uiRoot = p_ui.gameObject;
		// Player labels rise 90 px, from -150 to -60. Enemy labels drop from 150 to 60, and points
		// labels drop from 220 to 160.
		damage.basePositionPlayer = At("basePositionPlayer", p_ui, -400, -150);
		damage.destinyPositionPlayer = At("destinyPositionPlayer", p_ui, -400, -60);
		damage.basePositionEnemy = At("basePositionEnemy", p_ui, 400, 150);
		damage.destinyPositionEnemy = At("destinyPositionEnemy", p_ui, 400, 60);
		damage.basePositionPoints = At("basePositionPoints", p_ui, 0, 220);
		damage.destinyPositionPoints = At("destinyPositionPoints", p_ui, 0, 160);
		damage.colorTweenDuration = damage.positionTweenDuration = 1;
		// Base and mid colours match and the destination is transparent, so a label stays solid
		// and then fades out.
		damage.baseColorGreen = damage.midColorGreen = Rgba(0, 1, 0, 1);
		damage.destinyColorGreen = Rgba(0, 1, 0, 0);
		damage.baseColorRed = damage.midColorRed = red;
		damage.destinyColorRed = Rgba(1, 0, 0, 0);
		damage.baseColorWhite = damage.midColorWhite = white;
		damage.destinyColorWhite = Rgba(1, 1, 1, 0);
		DamageLabel label = B.Add<DamageLabel>("DamageLabel");
		// The UILabel sits on the DamageLabel's own object, the prefab root.
		label.label = label.gameObject.AddComponent<UILabel>();
		damage.damageLabelPrefab = B.Prefab(label.gameObject);

		GUIInGameMessagesManager messages = gui.massageManager = Part<GUIInGameMessagesManager>(p_ui);
		messages.uiRoot = p_ui.gameObject;
		messages.baseTransform = At("messagesBase", messages.transform, 0, 150);
		// Type-1 messages use left and right spots 700 px either side of a centre that type-2
		// messages share.
		messages.type1LeftTransform = At("messageLeft", p_ui, -700, 150);
		messages.type1CenterTransform = messages.type2CenterTransform = At("messageCenter", p_ui, 0, 150);
		messages.type1RightTransform = At("messageRight", p_ui, 700, 150);
		// The ten type-1 textures come in pairs per bonus, in this order. For example, index 2 is
		// "bonus-health-1" and index 3 is "bonus-health-2".
		foreach (string bonus in new[] { "damage", "health", "points", "special", "time" })
		{
			messages.type1Textures.Add(new Texture2D { name = "bonus-" + bonus + "-1" });
			messages.type1Textures.Add(new Texture2D { name = "bonus-" + bonus + "-2" });
		}
		foreach (string message in new[] { "shape-5", "shape-6", "shape-7", "shape-8", "combo", "obstacle", "broken-shape" })
		{
			messages.type2Textures.Add(new Texture2D { name = message });
		}
		messages.alphaTween1Duration = messages.alphaTween2Duration = 0.3f;
		messages.moveTweenDuration = 0.3f;
		messages.moveTimerDuration = 1;
		messages.offsetBetweenMassages = 60;
		// Type-2 messages go from transparent to white and back to transparent.
		messages.type2BeginColor = messages.type2EndColor = Rgba(1, 1, 1, 0);
		messages.type2MidColor = white;
		InGameMassage inGameMessage = B.Add<InGameMassage>("InGameMessage");
		// In the message prefab, the top texture is 20 px above centre, the bottom texture 20 px
		// below, and the type-2 texture at centre.
		inGameMessage.type1TopTexture = B.Add<UITexture>("messageTop", inGameMessage.transform, 0, 20);
		inGameMessage.type1BottomTexture = B.Add<UITexture>("messageBottom", inGameMessage.transform, 0, -20);
		inGameMessage.type2Texture = B.Add<UITexture>("message", inGameMessage.transform);
		inGameMessage.alphaTimerDuration = 1;
		messages.massagePrefab = B.Prefab(inGameMessage.gameObject);

		GUITutorialManager tutorial = gui.tutorialManager = Part<GUITutorialManager>(p_ui);
		tutorial.tutorialPanel = B.Go("tutorialPanel", p_ui);
		tutorial.tutorialTexture = B.Add<UITexture>("tutorialTexture", tutorial.tutorialPanel.transform, 0, 40);
		tutorial.tutorialOkButton = B.Button("tutorialOkButton", tutorial.tutorialPanel.transform, 0, -200);
		tutorial.tutorial1 = new Texture2D { name = "tutorial1" };
		tutorial.tutorial2 = new Texture2D { name = "tutorial2" };
		// The full-screen blocker is added under the panel before the panel is hidden.
		B.Blocker(tutorial.tutorialPanel.transform);
		tutorial.tutorialPanel.SetActive(false);
		return gui;
	}

	/// <summary>The won, lost and pause screens, each on its panel, hidden until their state shows them.</summary>
	static void Results(Transform p_ui, WonMatchState p_won, LostMatchState p_lost, PauseMatchState p_pause)
	{
		WonMatchManager won = p_won.wonManager = Part<WonMatchManager>(p_ui);
		won.wonMatchPanel = B.Add<UIPanel>("wonMatchPanel", p_ui);
		// Fill runs after the explicit fields, so it only creates children for fields still empty.
		// The blocker follows, and the panel is hidden last.
		B.Fill(won, won.wonMatchPanel.transform);
		B.Blocker(won.wonMatchPanel.transform);
		won.wonMatchPanel.gameObject.SetActive(false);

		LostMatchManager lost = p_lost.lostManager = Part<LostMatchManager>(p_ui);
		lost.lostMatchPanel = B.Add<UIPanel>("lostMatchPanel", p_ui);
		Transform panel = lost.lostMatchPanel.transform;
		lost.revivePotionBuyPanel = Picture("revivePotionBuyPanel", panel, 0, 0, "revive-potion-packs");
		for (int i = 0; i < 3; i++)
		{
			// Three pack buttons sit at x = 200i - 200: -200, 0 and 200.
			lost.revivePackButtons.Add(B.Button("revivePack" + (i + 1), lost.revivePotionBuyPanel.transform, 200 * i - 200, 0));
		}
		lost.noButton = B.Button("noButton", lost.revivePotionBuyPanel.transform, 0, -120);
		// The hint sprite and the buy panel share the panel centre. Both are hidden below, along
		// with the whole lost panel.
		lost.enduranceHintSprite = Picture("enduranceHintSprite", panel, 0, 0, "endurance-hint");
		lost.enduranceHintOkButton = B.Button("enduranceHintOkButton", lost.enduranceHintSprite.transform);
		Transform runTime = B.Add<UISprite>("enduranceRunTime", panel).transform;
		lost.enduranceRunTimeLabel = B.Add<UILabel>("enduranceRunTimeLabel", runTime);
		lost.enduranceLongestRunTimeLabel = B.Add<UILabel>("enduranceLongestRunTimeLabel", runTime);
		lost.revivePotDescriptionLabels.Add(B.Add<UILabel>("revivePotDescription", panel));
		B.Fill(lost, panel);
		B.Blocker(panel);
		lost.revivePotionBuyPanel.gameObject.SetActive(false);
		lost.enduranceHintSprite.gameObject.SetActive(false);
		lost.lostMatchPanel.gameObject.SetActive(false);

		PauseMatchManager pause = p_pause.pauseManager = Part<PauseMatchManager>(p_ui);
		pause.pausePanel = B.Add<UIPanel>("pausePanel", p_ui);
		pause.confirmPanel = B.Go("confirmPanel", pause.pausePanel.transform);
		// The ok and no buttons are both at confirmPanel's origin, with no offsets.
		pause.okButton = B.Button("okButton", pause.confirmPanel.transform);
		pause.noButton = B.Button("noButton", pause.confirmPanel.transform);
		B.Fill(pause, pause.pausePanel.transform);
		B.Blocker(pause.pausePanel.transform);
		pause.confirmPanel.SetActive(false);
		pause.pausePanel.gameObject.SetActive(false);
	}

	/// <summary>The "AchievementsReferences" object AchievementsManager finds: the unlock popup's sprites, hidden.</summary>
	static void Achievements(Transform p_ui)
	{
		// The object is named "AchievementsReferences" so that AchievementsManager can find it.
		AchievementsUnlockReferences refs = B.Add<AchievementsUnlockReferences>("AchievementsReferences", p_ui);
		refs.achievementSpriteTransf = At("achievementSpriteTransf", refs.transform, 0, 60);
		refs.unlockedAchivementTransf = At("unlockedAchivementTransf", refs.transform, 0, 130);
		refs.outOfScreenTransf = At("outOfScreenTransf", refs.transform, 0, 500);
		refs.unlockedMessage = Picture("unlockedMessage", refs.transform, 0, 500, "achievement-unlocked");
		refs.unlockedMessage.enabled = false;
		// Index i in unlockAchievementsSprites is AchievementType value i. Each sprite is named
		// after that value and uses the sprite of the same name, and each starts disabled.
		for (int i = 0; i < 12; i++)
		{
			string type = ((AchievementsManager.AchievementType)i).ToString();
			UISprite sprite = Picture(type, refs.transform, 0, 500, type);
			sprite.enabled = false;
			refs.unlockAchievementsSprites.Add(sprite);
		}
	}
}
