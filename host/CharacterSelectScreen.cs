// Builds the character select screen's managers' fields and its prefab (menus scene).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills the character select screen's manager fields and builds its prefab. Setup gives the prefab
/// built by Prefab to Build.Prefab, then sets up the scene's fade texture and the colours and
/// skill-up textures. Prefab fills CharacterSelectReferences in two ways. Some fields are set
/// directly. Others are set through Set, which finds the field by a name composed from an item or
/// skill word plus a suffix, so those composed names must match public field names exactly. Ui runs
/// last, after every child is attached, and puts the whole hierarchy on layer 5.
/// </summary>
public static class CharacterSelectScreen
{
	/// <summary>
	/// The order here is the index order of characterButtons, characterBuyButtons and
	/// characterPriceLabels, because the loop adds one entry to each list per name.
	/// </summary>
	static readonly string[] _names = { "Avarin", "Lyra", "Grake", "Kovar", "Netani", "Tevora" };

	public static void Setup(CharacterSelectState p_state)
	{
		CharacterSelectManager manager = p_state.characterSelectManager;
		// Prefab builds the whole hierarchy first. Only then does Build.Prefab take it out of the
		// scene.
		manager.characterSelectPrefab = Build.Prefab(Prefab());
		// The fade texture lives in the scene under manager.uiRoot, not in the prefab, so uiRoot
		// must already be set when Setup runs.
		manager.fadeTexture = Build.Add<UITexture>("fadeTexture", manager.uiRoot);
		manager.fadeTexture.mainTexture = Picture("fade");
		// The fade runs from transparent black to opaque black. The texture starts at the
		// transparent end so that it covers nothing at first.
		manager.baseColor = new Color(0, 0, 0, 0);
		manager.destinyColor = new Color(0, 0, 0, 1);
		manager.fadeTexture.color = manager.baseColor;
		p_state.characterUnlockManager.lockedColor = new Color(0.2f, 0.2f, 0.2f, 1);
		p_state.characterUnlockManager.notEnoughCoinsColor = new Color(1, 0, 0, 1);
		CharacterSelectSkillDistributionManager skills = p_state.characterSkillDistributionManager;
		// Each texture carries only a name, given by Picture, and that name matches its field's.
		skills.healthSkillUpText = Picture("healthSkillUpText");
		skills.damageSkillUpText = Picture("damageSkillUpText");
		skills.luckSkillUpText = Picture("luckSkillUpText");
	}

	/// <summary>
	/// The prefab: a vertical list of the six characters, one screen height (the wrap's item size)
	/// apart so that only the one shown is on the screen; the item rows, whose upgrade button slides
	/// from centre to left while its text (buy button, price) slides in from off screen; the skill
	/// rows of fifteen marks; the hidden confirm and level-up panels. All on NGUI's layer.
	/// </summary>
	static GameObject Prefab()
	{
		Transform root = Build.Go("CharacterSelect").transform;
		CharacterSelectReferences r = Build.Add<CharacterSelectReferences>("CharacterSelectReferences", root);
		// The "list" parent shifts the whole scrolling column to x -240, the same x as nameLabel
		// and selectButton.
		r.panel = Build.Add<UIPanel>("panel", Build.Go("list", root, -240).transform);
		r.scrollView = r.panel.gameObject.AddComponent<UIScrollView>();
		r.scrollView.movement = UIScrollView.Movement.Vertical;
		r.wrap = Build.Add<UIWrapContent>("wrap", r.panel.transform);
		// The item size equals the 640 spacing used below. For example, the character at index 2
		// sits at y -1280, exactly two items down.
		r.wrap.itemSize = 640;
		for (int i = 0; i < _names.Length; i++)
		{
			Transform character = Build.Add<UITexture>(_names[i], r.wrap.transform, 0, -640 * i).transform;
			r.characterButtons.Add(character.gameObject.AddComponent<CustomButton>());
			// The four part textures are children at the character's own origin, so they stack
			// over its picture.
			foreach (string part in new[] { "Acessory", "Outfit", "Weapon1", "Weapon2" })
			{
				Build.Add<UITexture>(part, character);
			}
			// The buy group sits 170 below the character's centre and is named, for example,
			// "Avarin_Buy_". Its price label sits 50 above the buy button inside the group.
			Transform buy = Build.Go(_names[i] + "_Buy_", character, 0, -170).transform;
			r.characterBuyButtons.Add(Build.Button("buyButton", buy));
			r.characterPriceLabels.Add(Build.Add<UILabel>("priceLabel", buy, 0, 50));
		}
		r.nameLabel = Build.Add<UILabel>("nameLabel", root, -240, 250);
		r.upButton = Build.Button("upButton", root, -430, 100, 60, 60);
		r.downButton = Build.Button("downButton", root, -430, -100, 60, 60);
		r.selectButton = Build.Button("selectButton", root, -240, -270);
		// expBar starts at the empty end (x 60). expBarFull marks the other end at x 400.
		r.expBarEmpty = Build.Go("expBarEmpty", root, 60, 175).transform;
		r.expBarFull = Build.Go("expBarFull", root, 400, 175).transform;
		r.expBar = Build.Go("expBar", root, 60, 175).transform;
		// The three item rows sit 90 apart, at y 110, 20 and -70.
		Item(r, root, "weapon", 110);
		Item(r, root, "outfit", 20);
		Item(r, root, "acessory", -70);
		// This must follow the Item calls, which set weaponUpgradeButton and weaponText through
		// Set. Only the weapon row's button gets this texture and a description placed 150 left of
		// the text group.
		r.weaponUpgradeButton.gameObject.AddComponent<UITexture>();
		r.weaponDescription = Build.Add<UITexture>("weaponDescription", r.weaponText.transform, -150, 0);
		// Skill rows are 50 apart. Each row's fifteen marks go into the list passed in.
		Skill(r, r.healthSkillTextures, root, "health", -150);
		Skill(r, r.damageSkillTextures, root, "damage", -200);
		Skill(r, r.luckSkillTextures, root, "luck", -250);

		// Both confirm panels sit at the root's origin, with ok at x -100 and no at x 100. Each is
		// hidden only after its children are added.
		Transform confirm = Build.Go("characterConfirmPanel", root).transform;
		r.okCharacterButton = Build.Button("okCharacterButton", confirm, -100, -60);
		r.noCharacterButton = Build.Button("noCharacterButton", confirm, 100, -60);
		confirm.gameObject.SetActive(false);
		confirm = Build.Go("skillConfirmPanel", root).transform;
		r.okSkillButton = Build.Button("okSkillButton", confirm, -100, -60);
		r.noSkillButton = Build.Button("noSkillButton", confirm, 100, -60);
		r.skillUpTextTexture = Build.Add<UITexture>("skillUpTextTexture", confirm, 0, 40);
		confirm.gameObject.SetActive(false);
		r.levelUpPanel = Build.Add<UIPanel>("levelUpPanel", root);
		Build.Add<UILabel>("levelUpMessage", r.levelUpPanel.transform, 0, 40).text = "Level up!";
		r.levelUpOkButton = Build.Button("levelUpOkButton", r.levelUpPanel.transform, 0, -60);
		r.levelUpPanel.gameObject.SetActive(false);
		r.coinLabel = Build.Add<UILabel>("coinLabel", root, 150, 260);
		r.revivePotsLabel = Build.Add<UILabel>("revivePotsLabel", root, 250, 260);
		r.levelLabel = Build.Add<UILabel>("levelLabel", root, 60, 200);
		r.expLabel = Build.Add<UILabel>("expLabel", root, 200, 200);
		r.skillPointsLabel = Build.Add<UILabel>("skillPointsLabel", root, 30, -290);
		// This runs last so that every object created above, including the panels hidden before
		// it, is moved to layer 5.
		Ui(root);
		return root.gameObject;
	}

	/// <summary>An item row: the upgrade button with its "Bagde", the centre/left/right spots, and the text.</summary>
	static void Item(CharacterSelectReferences p_r, Transform p_root, string p_item, float p_y)
	{
		// Set looks up the composed name, e.g. "weapon" + "UpgradeCenter" gives
		// weaponUpgradeCenter. A name with no matching field makes GetField return null, and the
		// call throws.
		Set(p_r, p_item + "UpgradeCenter", Build.Go(p_item + "UpgradeCenter", p_root, 260, p_y).transform);
		Set(p_r, p_item + "UpgradeLeft", Build.Go(p_item + "UpgradeLeft", p_root, 60, p_y).transform);
		Set(p_r, p_item + "UpgradeRight", Build.Go(p_item + "UpgradeRight", p_root, 760, p_y).transform);
		// The button starts on the centre spot (x 260). The left spot is at 60, and the right spot
		// is at 760, where the text group starts.
		CustomButton upgrade = Build.Button(p_item + "UpgradeButton", p_root, 260, p_y, 160, 80);
		// The badge sprite sits at (60, 30) on the button and uses the sprite named item +
		// "Badge", e.g. "weaponBadge".
		Build.Add<UISprite>("Bagde", upgrade.transform, 60, 30).spriteName = p_item + "Badge";
		Set(p_r, p_item + "UpgradeButton", upgrade);
		Transform text = Build.Go(p_item + "Text", p_root, 760, p_y).transform;
		Set(p_r, p_item + "Text", text.gameObject);
		// Inside the text group, the coin is 60 left of the origin, the price label is at the
		// origin, and a 100 x 60 buy button is 120 to the right.
		UITexture coin = Build.Add<UITexture>(p_item + "CoinTexture", text, -60, 0);
		coin.mainTexture = Picture("coin");
		Set(p_r, p_item + "CoinTexture", coin);
		Set(p_r, p_item + "PriceLabel", Build.Add<UILabel>(p_item + "PriceLabel", text));
		Set(p_r, p_item + "BuyButton", Build.Button(p_item + "BuyButton", text, 120, 0, 100, 60));
	}

	/// <summary>A skill row: its button, fifteen marks and the next-point marker.</summary>
	static void Skill(CharacterSelectReferences p_r, List<UITexture> p_marks, Transform p_root, string p_skill, float p_y)
	{
		Set(p_r, p_skill + "SkillButton", Build.Button(p_skill + "SkillButton", p_root, 30, p_y, 100, 40));
		// Marks are named skill + 1..15 and placed at x = 80 + 24i, so "health1" is at 104 and
		// "health15" at 440.
		for (int i = 1; i <= 15; i++)
		{
			p_marks.Add(Build.Add<UITexture>(p_skill + i, p_root, 80 + 24 * i, p_y));
			// Index i - 1 is the mark just added only when the list was empty on entry.
			p_marks[i - 1].mainTexture = Picture("skillMark");
		}
		// The next-point marker sits at x 0, just left of the skill button at x 30.
		UITexture next = Build.Add<UITexture>(p_skill + "TempSkill", p_root, 0, p_y);
		next.mainTexture = Picture("nextSkillMark");
		Set(p_r, p_skill + "TempSkill", next);
	}

	static void Set(object p_o, string p_field, object p_value)
	{
		// GetField with only a name searches public fields. The value is stored through
		// reflection, so a value of the wrong type throws.
		p_o.GetType().GetField(p_field).SetValue(p_o, p_value);
	}

	static Texture Picture(string p_name)
	{
		// Holds only a name and Texture2D's default size, no pixels.
		return new Texture2D { name = p_name };
	}

	static void Ui(Transform p_t)
	{
		// Sets the node's layer, then recurses depth-first into each child.
		p_t.gameObject.layer = 5;
		for (int i = 0; i < p_t.childCount; i++)
		{
			Ui(p_t.GetChild(i));
		}
	}
}
