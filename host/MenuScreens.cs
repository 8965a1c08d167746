// Builds the opponent select, arena select and store screens' managers' fields and prefabs (menus scene).
using UnityEngine;

/// <summary>
/// Each Setup method sets the tween, colour and scale fields of its state's managers, then builds a
/// prefab. The prefab root is named after the screen, and its direct child carries the screen's
/// references component. The whole root is handed to Build.Prefab and stored in the manager. Lists
/// on the references component are filled in loop order, so entry i - 1 belongs to item i. Picture
/// makes texture-drawn buttons with colliders, and Texture makes named picture widgets.
/// </summary>
public static class MenuScreens
{
	/// <summary>
	/// These are the shared colours for the unlock managers: dark grey for locked and red for not
	/// enough coins.
	/// </summary>
	static readonly Color _locked = new Color(0.3f, 0.3f, 0.3f, 1), _red = new Color(1, 0.2f, 0.2f, 1);

	/// <summary>
	/// Sixteen opponents in six row panels (rows 700 apart, under mainPanel), each with its
	/// "Price_n" group holding the "nn_Buy" button and price label.
	/// </summary>
	public static void SetupEnemySelect(EnemySelectState p_state)
	{
		p_state.enemySelectManager.enemyScaleTweenDuration = 0.3f;
		p_state.enemySelectManager.scaleTweenUnselectedVector = new Vector3(0.7f, 0.7f, 1);
		p_state.enemyUnlockManager.lockedColor = _locked;
		p_state.enemyUnlockManager.notEnoughCoinsColor = _red;
		Transform refs = References("EnemySelect", "EnemySelectReferences");
		EnemySelectReferences r = refs.gameObject.AddComponent<EnemySelectReferences>();
		r.mainPanel = Build.Add<UIPanel>("mainPanel", refs.parent);
		for (int row = 1; row <= 6; row++)
		{
			// Row r sits at y -700(r - 1), so row 6 is at -3500.
			r.scrollViews.Add(Build.Add<UIPanel>("Row" + row, r.mainPanel.transform, 0, -700 * (row - 1)));
		}
		for (int i = 1; i <= 16; i++)
		{
			// Integer division puts i = 1–3 in row 1 and 4–6 in row 2, and so on, with 16 alone in
			// row 6. The x value is -240, 0 or 240 by column, and 0 for i = 16. For example, i = 5
			// gives "2_Enemy_5" at x 0.
			int row = (i + 2) / 3;
			CustomButton enemy = Picture(row + "_Enemy_" + i, r.scrollViews[row - 1].transform, i == 16 ? 0 : 240 * ((i - 1) % 3 - 1), 60, 170);
			r.enemyButtons.Add(enemy);
			Transform price = Build.Go("Price_" + i, enemy.transform, 0, -130).transform;
			// The "00" format gives names such as "05_Buy". The button is 50 left of the price
			// group's origin, and the label is 60 right.
			r.enemyBuyButtons.Add(Build.Button(i.ToString("00") + "_Buy", price, -50, 0, 100, 50));
			r.enemyPriceLabels.Add(Build.Add<UILabel>("PriceLabel", price, 60));
		}
		r.upButton = Build.Button("upButton", refs, 400, 130, 120);
		r.downButton = Build.Button("downButton", refs, 400, -10, 120);
		r.continueButton = Build.Button("continueButton", refs, 0, -260, 200);
		r.unlockEnemyPanel = Build.Add<UIPanel>("unlockEnemyPanel", refs, 0, -170);
		r.okButton = Build.Button("okButton", r.unlockEnemyPanel.transform, -90);
		r.noButton = Build.Button("noButton", r.unlockEnemyPanel.transform, 90);
		r.unlockEnemyPanel.gameObject.SetActive(false);
		// The wrap's item size equals the 700 row spacing. The wrap is a child of the references
		// object, while the rows are under mainPanel.
		r.wrap = Build.Add<UIWrapContent>("wrap", refs);
		r.wrap.itemSize = 700;
		r.coinsLabel = Build.Add<UILabel>("coinsLabel", refs, -150, 290);
		r.revivePotsLabel = Build.Add<UILabel>("revivePotsLabel", refs, 150, 290);
		r.enemyLevelLabel = Build.Add<UILabel>("enemyLevelLabel", refs, 60, -170);
		r.highScoreLabel = Build.Add<UILabel>("highScoreLabel", refs, 250, -170);
		// Each call makes, e.g., "blubotNameTexture", showing a texture named "blubotName". All
		// six share (0, 200).
		r.blubotNameTexture = Texture("blubotName", refs, 0, 200);
		r.dragekNameTexture = Texture("dragekName", refs, 0, 200);
		r.floorStormerNameTexture = Texture("floorStormerName", refs, 0, 200);
		r.galborNameTexture = Texture("galborName", refs, 0, 200);
		r.mechilopodNameTexture = Texture("mechilopodName", refs, 0, 200);
		r.crusherkNameTexture = Texture("crusherkName", refs, 0, 200);
		r.enemyTierTexture1 = Texture("tier1", refs, -330, -170);
		r.enemyTierTexture2 = Texture("tier2", refs, -290, -170);
		r.enemyTierTexture3 = Texture("tier3", refs, -250, -170);
		r.weaknessTexture = Build.Add<UITexture>("weaknessTexture", refs, -120, -170);
		// The prefab is the "EnemySelect" root, so both mainPanel and the references child are
		// inside it.
		p_state.enemySelectManager.enemySelectPrefab = Build.Prefab(refs.parent.gameObject);
	}

	/// <summary>
	/// Eight arenas "01_Arena".."08_Arena", 400 apart, the only children of the scrolling panel;
	/// each holds its "nn_Price" group with the "nn_Buy" button and a price label already filled.
	/// </summary>
	public static void SetupStageSelect(StageSelectState p_state)
	{
		StageSelectManager manager = p_state.scrollViewManager;
		// As in character select, this fade texture stays in the scene under manager.uiRoot and
		// starts transparent.
		manager.fadeTexture = Build.Add<UITexture>("fadeTexture", manager.uiRoot);
		manager.fadeTexture.mainTexture = new Texture2D { name = "fade" };
		manager.baseColor = new Color(0, 0, 0, 0);
		manager.destinyColor = new Color(0, 0, 0, 1);
		manager.fadeTexture.color = manager.baseColor;
		p_state.stageUnlockManager.lockedColor = _locked;
		p_state.stageUnlockManager.notEnoughCoinsColor = _red;
		Transform refs = References("StageSelect", "StageSelectReferences");
		StageSelectReferences r = refs.gameObject.AddComponent<StageSelectReferences>();
		r.panel = Build.Add<UIPanel>("panel", refs.parent, 0, 40);
		r.panel.gameObject.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Horizontal;
		// prices[i - 1] goes to arena i, so arena 1 shows "0" and arena 8 shows "26000".
		int[] prices = { 0, 500, 1000, 2000, 5000, 10000, 17000, 26000 };
		for (int i = 1; i <= 8; i++)
		{
			string n = i.ToString("00");
			// Arena i sits at x 400(i - 1), from 0 to 2800, with a 300 x 200 tappable area.
			CustomButton stage = Picture(n + "_Arena", r.panel.transform, 400 * (i - 1), 0, 300, 200);
			r.stageButtons.Add(stage);
			Transform price = Build.Go(n + "_Price", stage.transform, 0, -140).transform;
			r.stageBuyButtons.Add(Build.Button(n + "_Buy", price, -50, 0, 100, 50));
			r.stagePriceLabels.Add(Build.Add<UILabel>("PriceLabel", price, 60));
			r.stagePriceLabels[i - 1].text = prices[i - 1].ToString();
		}
		r.selectButton = Build.Button("selectButton", refs, 0, -260, 200);
		r.unlockStagePanel = Build.Add<UIPanel>("unlockStagePanel", refs, 0, -190);
		r.okButton = Build.Button("okButton", r.unlockStagePanel.transform, -90);
		r.noButton = Build.Button("noButton", r.unlockStagePanel.transform, 90);
		r.unlockStagePanel.gameObject.SetActive(false);
		// The wrap sits on the panel itself, and its item size of 400 equals the arena spacing.
		r.wrap = r.panel.gameObject.AddComponent<UIWrapContent>();
		r.wrap.itemSize = 400;
		r.coinsLabel = Build.Add<UILabel>("coinsLabel", refs, -150, 290);
		r.revivePotsLabel = Build.Add<UILabel>("revivePotsLabel", refs, 150, 290);
		manager.stageSelectPrefab = Build.Prefab(refs.parent.gameObject);
	}

	/// <summary>Eleven items 200 apart, the only children of the scrolling panel, each its own StoreBuyableItem.</summary>
	public static void SetupStore(StoreScreenState p_state)
	{
		p_state.storeScreenManager.tweenDuration = 0.3f;
		StoreScreenGUIManager gui = p_state.storeGUIManager;
		// Each atlas object is taken out of the scene before its UIAtlas is added. Build.Prefab
		// returns the same root, so the component lands on the prefab object.
		gui._storeScreenAtlas = Build.Prefab(Build.Go("AtlasStore")).AddComponent<UIAtlas>();
		gui._sharedAtlas = Build.Prefab(Build.Go("AtlasShared")).AddComponent<UIAtlas>();
		// Unselected items are dimmed to 60% grey. The selected item is white and scaled to 1.2.
		gui.unselectedColor = new Color(0.6f, 0.6f, 0.6f, 1);
		gui.selectedColor = Color.white;
		gui.selectedScale = new Vector3(1.2f, 1.2f, 1);
		gui.tweenDuration = 0.3f;
		Transform refs = References("Store", "StoreScreenReferences");
		StoreScreenReferences r = refs.gameObject.AddComponent<StoreScreenReferences>();
		r.panel = Build.Add<UIPanel>("panel", refs.parent, 0, 60);
		r.storeItemScrollView = r.panel.gameObject.AddComponent<UIScrollView>();
		string[] items = { "StarPackSmall", "StarPackMedium", "StarPackLarge", "StarPackXL", "StarPackXXL", "XPBoost", "XPBoostTriple",
		                   "RevivePotionSingle", "RevivePotionSmall", "RevivePotionMedium", "RevivePotionLarge" };
		for (int i = 0; i < 11; i++)
		{
			// Names run from "01_StarPackSmall" to "11_RevivePotionLarge", at x 0 to 2000. Each
			// button and its StoreBuyableItem share an index in the two lists.
			CustomButton item = Build.Button((i + 1).ToString("00") + "_" + items[i], r.panel.transform, 200 * i, 0, 160, 160);
			r.storeBuyablesButtons.Add(item);
			r.storeBuyables.Add(item.gameObject.AddComponent<StoreBuyableItem>());
		}
		r.wrap = r.panel.gameObject.AddComponent<UIWrapContent>();
		r.wrap.itemSize = 200;
		r.buyButton = Build.Button("buyButton", refs, 0, -200);
		r.itemDescriptionLabel = Build.Add<UILabel>("itemDescriptionLabel", refs, 0, -70);
		r.itemPriceLabel = Build.Add<UILabel>("itemPriceLabel", refs, 0, -120);
		r.anchorPosition = Build.Go("anchorPosition", refs.parent).transform;
		r.anchor = Build.Add<UIAnchor>("anchor", refs.parent);
		// The coin and potion labels sit under the anchor object. The anchor and anchorPosition
		// are direct children of the root, beside the references child.
		r.coinsLabel = Build.Add<UILabel>("coinsLabel", r.anchor.transform, -150, 290);
		r.revivePotsLabel = Build.Add<UILabel>("revivePotsLabel", r.anchor.transform, 150, 290);
		r.storeItemBuyPanel = Build.Add<UIPanel>("storeItemBuyPanel", refs);
		r.storeItemBuyPanel.gameObject.SetActive(false);
		p_state.storeScreenManager.storeScreenPrefab = Build.Prefab(refs.parent.gameObject);
	}

	/// <summary>A prefab's root and the direct child that its manager finds by name.</summary>
	static Transform References(string p_root, string p_name)
	{
		// Returns the child. Callers reach the root through its parent and pass that root to
		// Build.Prefab.
		return Build.Go(p_name, Build.Go(p_root).transform).transform;
	}

	/// <summary>A picture: a UITexture named p_name + "Texture" showing the prefab's texture p_name.</summary>
	static UITexture Texture(string p_name, Transform p_parent, float p_x, float p_y)
	{
		UITexture texture = Build.Add<UITexture>(p_name + "Texture", p_parent, p_x, p_y);
		texture.mainTexture = new Texture2D { name = p_name };
		return texture;
	}

	/// <summary>An NGUI button drawn by a UITexture that the code loads, tappable over w x h.</summary>
	static CustomButton Picture(string p_name, Transform p_parent, float p_x, float p_y, float p_w, float p_h = 170)
	{
		// Unlike Build.Button, the button is drawn by a UITexture. It still gets layer 5, a
		// collider and a CustomButton, which is added last.
		GameObject go = Build.Add<UITexture>(p_name, p_parent, p_x, p_y).gameObject;
		go.layer = 5;
		Build.Tappable(go, p_w, p_h);
		return go.AddComponent<CustomButton>();
	}
}
