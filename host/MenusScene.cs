// Builds the menus scene (level 0): camera, UIRoot, MenusSceneManager with its seven states and
// their managers, the title, options and achievements prefabs, the shared back and store buttons,
// the "AchievementsReferences" popup, NotificationManager and GameCenterHandler.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Make = Build;

/// <summary>
/// Build must run before anything reads _common: Manager copies from that dictionary, so the
/// dictionary has to be filled before the first Manager call.
/// </summary>
public static class MenusScene
{
	/// <summary>The fields every screen manager shares, by field name.</summary>
	static Dictionary<string, object> _common;

	/// <summary>
	/// The AddState calls must stay in this order. Each call appends to scene.states, and KScene
	/// indexes that list by the enum value and enters states[0] at start. Moving a call would
	/// change which object answers to which MenusSceneManager.State.
	/// </summary>
	public static void Build()
	{
		Make.Add<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);
		Transform ui = Make.Go("UIRoot").transform;
		// At this scale, every offset given to a child of UIRoot shrinks a hundredfold in world
		// space. The screen position of a UI object therefore depends on this value as well as on
		// the offset passed.
		ui.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		// The keys are field names, not object names. Manager sets a field only when the manager
		// type declares a public field with exactly that name and a type that accepts the value.
		// Keys that no manager declares are simply never used.
		_common = new Dictionary<string, object> {
			{ "uiRoot", ui }, { "stateTweenDuration", 0.5f },
			{ "leftTransform", Make.Go("Left", ui, -1200).transform },
			{ "centerTransform", Make.Go("Center", ui).transform },
			{ "rightTransform", Make.Go("Right", ui, 1200).transform },
			{ "backButtonOnTransform", Make.Go("BackButtonOn", ui, -400, 260).transform },
			{ "backButtonOffTransform", Make.Go("BackButtonOff", ui, -400, 420).transform },
			{ "storeButtonOnTransform", Make.Go("StoreButtonOn", ui, 400, 260).transform },
			{ "storeButtonOffTransform", Make.Go("StoreButtonOff", ui, 400, 420).transform }
		};
		// The chained assignment stores the same button object under two keys. A manager that
		// declares backButton or backUIButton gets that one object. A field whose declared type
		// the returned component does not fit stays unset.
		_common["backButton"] = _common["backUIButton"] = Make.Button("backButton", ui, -400, 260);
		_common["storeButton"] = _common["storeUIButton"] = Make.Button("storeButton", ui, 400, 260);

		MenusSceneManager scene = Make.Add<MenusSceneManager>("MenusSceneManager");
		TitleScreenState title = AddState<TitleScreenState>(scene);
		title.screenManager = Manager<TitleScreenManager>(title.gameObject);
		Transform refs = References("Title", "TitleReferences");
		Make.Fill(refs.gameObject.AddComponent<TitleReferences>(), refs);
		// This stacks the children 70 apart, top down from 175. Child 0 sits at 175, child 1 at
		// 105, child 2 at 35 and child 3 at -35.
		for (int i = 0; i < refs.childCount; i++)
		{
			refs.GetChild(i).localPosition = new Vector3(0, 175 - 70 * i, 0);
		}
		// The prefab is made from the "Title" root, not the references child, so the child keeps
		// the name its manager looks for.
		title.screenManager.titlePrefab = Make.Prefab(refs.parent.gameObject);
		title.bonusManager = title.gameObject.AddComponent<DailyBonusManager>();
		title.bonusManager.basePosition = Make.Go("BonusBase", ui, 0, 400).transform;
		title.bonusManager.destinyPosition = Make.Go("BonusDestiny", ui, 0, 250).transform;
		// The message starts inactive at the same height as BonusBase. It stays hidden until the
		// bonus manager shows it.
		title.bonusManager.messageGameObject = Make.Add<UISprite>("dailyBonusMessage", ui, 0, 400).gameObject;
		title.bonusManager.messageGameObject.GetComponent<UISprite>().spriteName = "dailyBonus";
		title.bonusManager.messageGameObject.SetActive(false);
		title.bonusManager.tweenDuration = 0.5f;
		title.bonusManager.stayDuration = 2f;

		CharacterSelectState character = AddState<CharacterSelectState>(scene);
		character.characterSelectManager = Manager<CharacterSelectManager>(character.gameObject);
		character.characterGUIManager = Manager<CharacterSelectGUIManager>(character.gameObject);
		character.characterSkillDistributionManager = Manager<CharacterSelectSkillDistributionManager>(character.gameObject);
		character.characterUnlockManager = Manager<CharacterSelectUnlockManager>(character.gameObject);
		// Each Manager call above is given the _common fields before the screen setup runs.
		CharacterSelectScreen.Setup(character);

		EnemySelectState enemy = AddState<EnemySelectState>(scene);
		enemy.enemySelectManager = Manager<EnemySelectManager>(enemy.gameObject);
		enemy.enemyGUIManager = Manager<EnemySelectGUIManager>(enemy.gameObject);
		enemy.enemyUnlockManager = Manager<EnemySelectUnlockManager>(enemy.gameObject);
		MenuScreens.SetupEnemySelect(enemy);

		StageSelectState stage = AddState<StageSelectState>(scene);
		stage.scrollViewManager = Manager<StageSelectManager>(stage.gameObject);
		stage.stageUnlockManager = Manager<StageSelectUnlockManager>(stage.gameObject);
		MenuScreens.SetupStageSelect(stage);

		AchievementsScreenState achievements = AddState<AchievementsScreenState>(scene);
		achievements.achievementsScreenManager = Manager<AchievementsScreenManager>(achievements.gameObject);
		refs = References("Achievements", "AchievementsReferences");
		List<UISprite> patches = refs.gameObject.AddComponent<AchievementsReferences>().patches;
		// The twelve badges form four columns and three rows: x = -300 + 200·(i % 4) and y = 150 -
		// 150·(i / 4). For example, i = 5 lands at (-100, 0).
		for (int i = 0; i < 12; i++)
		{
			// If AchievementType has no member for i, ToString gives the number itself, for
			// example "11". The badge and the sprite are then named after that number.
			string type = ((AchievementsManager.AchievementType)i).ToString();
			UISprite badge = Make.Add<UISprite>(type + "Badge", refs, -300 + 200 * (i % 4), 150 - 150 * (i / 4));
			badge.spriteName = type;
			patches.Add(Make.Add<UISprite>(type, badge.transform));
			// patches[i] is the sprite just added only if the list was empty before the loop.
			patches[i].spriteName = "patch";
		}
		achievements.achievementsScreenManager.achievementsScreenPrefab = Make.Prefab(refs.parent.gameObject);

		StoreScreenState store = AddState<StoreScreenState>(scene);
		store.storeScreenManager = Manager<StoreScreenManager>(store.gameObject);
		store.storeGUIManager = Manager<StoreScreenGUIManager>(store.gameObject);
		store.storeUnlockManager = Manager<StoreScreenUnlockManager>(store.gameObject);
		MenuScreens.SetupStore(store);

		OptionScreenState option = AddState<OptionScreenState>(scene);
		option.optionManager = Manager<OptionScreenManager>(option.gameObject);
		refs = References("Options", "OptionReferences");
		OptionReferences links = refs.gameObject.AddComponent<OptionReferences>();
		Make.Fill(links, refs);
		// This line needs Fill to have set siteButton. If it has not, the line throws while the
		// scene is being built.
		links.siteButton.transform.localPosition = new Vector3(0, -100, 0);
		option.optionManager.optionPrefab = Make.Prefab(refs.parent.gameObject);

		// This popup takes the same object name as the achievements screen's references child, but
		// it sits directly under UIRoot.
		AchievementsUnlockReferences popup = Make.Add<AchievementsUnlockReferences>("AchievementsReferences", ui);
		popup.achievementSpriteTransf = Make.Go("achievementSpriteTransf", ui, 0, 60).transform;
		popup.unlockedAchivementTransf = Make.Go("unlockedAchivementTransf", ui, 0, -60).transform;
		popup.outOfScreenTransf = Make.Go("outOfScreenTransf", ui, 0, 500).transform;
		for (int i = 0; i < 12; i++)
		{
			// The list follows the enum order, so unlockAchievementsSprites[i] belongs to
			// achievement value i.
			popup.unlockAchievementsSprites.Add(Hidden(((AchievementsManager.AchievementType)i).ToString(), ui));
		}
		popup.unlockedMessage = Hidden("unlockedMessage", ui);

		Make.Add<NotificationManager>("NotificationManager");
		Make.Add<GameCenterHandler>("GameCenterHandler");
	}

	/// <summary>The next state, on its own object under the scene: states[i] is enum value i.</summary>
	static T AddState<T>(MenusSceneManager p_scene) where T : KState<MenusSceneManager.State>
	{
		T state = Make.Add<T>(typeof(T).Name, p_scene.transform);
		// The new state's index is the number of earlier AddState calls on this scene.
		p_scene.states.Add(state);
		return state;
	}

	/// <summary>A manager on the state's object, with the fields every screen shares.</summary>
	static T Manager<T>(GameObject p_go) where T : Component
	{
		T manager = p_go.AddComponent<T>();
		// GetFields() with no arguments returns public fields only, inherited ones included. A
		// private field whose name matches a key is left alone.
		foreach (FieldInfo f in typeof(T).GetFields())
		{
			// IsInstanceOfType is false for null and checks the runtime type. The boxed 0.5f
			// matches a float field but not a double field.
			if (_common.TryGetValue(f.Name, out object value) && f.FieldType.IsInstanceOfType(value))
			{
				f.SetValue(manager, value);
			}
		}
		return manager;
	}

	/// <summary>A screen prefab's root and the direct child that its manager finds by name.</summary>
	static Transform References(string p_root, string p_name)
	{
		// The root is created with no parent. Only the references object becomes its child.
		return Make.Go(p_name, Make.Go(p_root).transform).transform;
	}

	/// <summary>An unlock popup sprite: off screen and off until AchievementsManager shows it.</summary>
	static UISprite Hidden(string p_name, Transform p_parent)
	{
		// The sprite is placed at y 500, the same height as outOfScreenTransf.
		UISprite sprite = Make.Add<UISprite>(p_name, p_parent, 0, 500);
		sprite.spriteName = p_name;
		// Only the sprite component is disabled. Its object stays active, so the popup can enable
		// the sprite without reactivating anything.
		sprite.enabled = false;
		return sprite;
	}
}
