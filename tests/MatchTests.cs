/*
 * Drives whole matches in the game scene through the host, checking what each action does to the
 * screen text and to the scene's private state. Each test builds a Player, and the Match helper
 * puts the choices the menus would leave behind into static fields before loading level 1. Screen
 * helpers parse star positions out of the printed screen and turn them into taps and drags.
 * Reflection helpers reach components found in the running scene, so rule tests can set fields and
 * call private methods directly. Star polling, shape drawing and throwing share one order: wait
 * for peaked stars, tap them round their centre back to the first, then drag from that centre.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The match (issue 7): the game scene as the menus start it, played through the host.</summary>
public class MatchTests
{
	/// <summary>
	/// Starts a match as the menus do: their choices in MenusSceneManager, the sounds to reload, then
	/// level 1, with the seed set again so that what the menus drew does not matter. longPeaks keeps
	/// every star peaked for a minute, for shapes of many stars.
	/// </summary>
	static Player Match(int enemy = 2, bool endurance = false, bool longPeaks = false)
	{
		// Seed 3 fixes what the scene draws, so the sizes, positions and damage figures asserted
		// below repeat from run to run.
		Player p = new Player(seed: 3);
		// The MatchType value is built with Enum.ToObject from 1 or 0 because the enum belongs to
		// the game's own loaded copy, so the test assembly cannot name it.
		p.Set("MenusSceneManager", "matchType", Enum.ToObject(p.T("MatchManager+MatchType"), endurance ? 1 : 0));
		p.Set("MenusSceneManager", "enemyIndex", enemy);
		p.Set("MenusSceneManager", "characterName", "Lyra");
		p.Set("MenusSceneManager", "stageIndex", 3);
		// Clearing the loaded flag makes the sound manager load its sounds again when the new
		// scene starts.
		p.Set("SoundManager", "_hasLoaded", false);
		// With grow chance 3 and the minimum and maximum time on peak both 60 s, every star stays
		// tappable for a full minute, so Shape can collect up to eight of them before any fades.
		if (longPeaks)
		{
			p.Set("GeneralBalancing", "StarGrowChance", 3f);
			p.Set("GeneralBalancing", "StarMinimumTimeOnPeak", 60f);
			p.Set("GeneralBalancing", "StarMaximumTimeOnPeak", 60f);
		}
		// The random seed is set again after all the statics, just before the level loads, so the
		// scene starts from the same random state whatever was drawn earlier.
		p.T("UnityEngine.Random").GetProperty("seed").SetValue(null, 3);
		// Loading must come after the Set calls above, because the scene reads those statics when
		// it starts.
		p.Call("UnityEngine.Application", "LoadLevel", 1);
		// A short wait lets the new scene run its first frames before the test looks at the
		// screen.
		p.Do("wait 0.1");
		return p;
	}

	/// <summary>The stars the screen shows with a sprite of this kind, at their screen points.</summary>
	static List<(int x, int y)> Stars(Player p, string kind)
	{
		// Only lower-case letters may follow '=', so an entry such as "star-selected (x,y)" finds
		// no space after "star" and is left out. An entry like "Star(Clone)=star (120,340)" gives
		// kind "star" and point (120, 340).
		return Regex.Matches(p.screen, @"Star\(Clone\)=([a-z]+) \((\d+),(\d+)\)").Where(m => m.Groups[1].Value == kind)
		            .Select(m => (int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value))).ToList();
	}

	/// <summary>
	/// Taps one screen point and returns the screen printed afterwards.
	/// </summary>
	static string Tap(Player p, (int x, int y) s)
	{
		return p.Do("tap " + s.x + " " + s.y);
	}

	/// <summary>
	/// Waits for n peaked stars, plain but for one of the bonus kind, taps them in turn round their
	/// centre and then the first again; returns the centre.
	/// </summary>
	static (int x, int y) Shape(Player p, int n, string bonus = null)
	{
		// Starts empty so the loop below runs at least once.
		List<(int x, int y)> stars = new List<(int x, int y)>();
		// The loop polls at most 900 times 0.1 s, that is 90 s of game time, and stops as soon as
		// n stars have been gathered.
		for (int i = 0; i < 900 && stars.Count < n; i++)
		{
			p.Do("wait 0.1");
			// With a bonus kind, the list takes the first star of that kind plus up to n - 1 plain
			// stars. It is still cut to n, so it falls short if no bonus star has peaked yet.
			stars = (bonus == null ? Stars(p, "star") : Stars(p, bonus).Take(1).Concat(Stars(p, "star").Take(n - 1))).Take(n).ToList();
		}
		Assert.Equal(n, stars.Count);
		// The centre is the plain average of the points. For (0,0), (100,0) and (0,100) it is
		// about (33.3, 33.3).
		double cx = stars.Average(s => s.x), cy = stars.Average(s => s.y);
		// Sorting by angle round the centre gives a path whose sides do not cross one another.
		// Atan2 runs from -π to π, so the walk starts at the star nearest the negative-x
		// direction.
		List<(int x, int y)> round = stars.OrderBy(s => Math.Atan2(s.y - cy, s.x - cx)).ToList();
		// Appending the first star again closes the shape on the star where it began.
		foreach ((int x, int y) s in round.Append(round[0]))
		{
			Tap(p, s);
		}
		// The centre is truncated to whole pixels, because drags and taps take integer points.
		return ((int)cx, (int)cy);
	}

	/// <summary>Whether the segments a-b and c-d cross.</summary>
	static bool Crosses((int x, int y) a, (int x, int y) b, (int x, int y) c, (int x, int y) d)
	{
		// side gives the sign of the cross product of u - o and v - o: +1 on one side of the line,
		// -1 on the other, 0 on it. The long casts keep the products from overflowing int.
		Func<(int x, int y), (int x, int y), (int x, int y), long> side = (o, u, v) => Math.Sign((long)(u.x - o.x) * (v.y - o.y) - (long)(u.y - o.y) * (v.x - o.x));
		// The segments cross only when each one has the other's ends strictly on opposite sides.
		// Touching or collinear segments give 0 and so count as not crossing. Example: (0,0)-(2,2)
		// against (0,2)-(2,0) gives signs 1 and -1 for the first pair and -1 and 1 for the second,
		// so true.
		return side(a, b, c) * side(a, b, d) < 0 && side(c, d, a) * side(c, d, b) < 0;
	}

	/// <summary>Drags the closed shape from its centre by (dx, dy) pixels and waits for the throw.</summary>
	static string Throw(Player p, (int x, int y) c, int dx, int dy)
	{
		// The 0.2 s wait lets the drag area appear once the shape closes. The 1 s wait afterwards
		// lets the throw land before the screen is returned.
		return p.Do("wait 0.2", "drag " + c.x + " " + c.y + " " + (c.x + dx) + " " + (c.y + dy), "wait 1");
	}

	/// <summary>The scene's component of a type.</summary>
	static object Find(Player p, string type)
	{
		// Walks the host's list of scene objects in order and returns the first component of the
		// named type, or null if no object has one.
		foreach (object go in (IEnumerable)p.Get("UnityEngine.Runtime", "objects"))
		{
			// GetComponent is looked up by reflection with its string overload, since the objects
			// come from the game's own loaded copy.
			object c = go.GetType().GetMethod("GetComponent", new[] { typeof(string) }).Invoke(go, new object[] { type });
			if (c != null)
			{
				return c;
			}
		}
		return null;
	}

	/// <summary>
	/// Finds an instance field whether public or private. It returns null if the name is absent, so
	/// a caller's GetValue would then throw.
	/// </summary>
	static FieldInfo Field(object o, string name)
	{
		return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	}

	static IList List(object o, string name)
	{
		return (IList)Field(o, name).GetValue(o);
	}

	/// <summary>
	/// Reads a numeric field as float through Convert, so int and double fields also compare
	/// against float literals.
	/// </summary>
	static float F(object o, string name)
	{
		return Convert.ToSingle(Field(o, name).GetValue(o));
	}

	/// <summary>
	/// Calls an instance method, public or private, by name alone, so the name must not be
	/// overloaded.
	/// </summary>
	static object Invoke(object o, string method, params object[] args)
	{
		return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(o, args);
	}

	static void Finger(Player p, string what, float x, float y)
	{
		// Passes a Vector2 built in the game's copy to the named static touch method.
		p.Call("EasyTouch", what, Activator.CreateInstance(p.T("UnityEngine.Vector2"), x, y));
		// One frame is run after each touch event, so every down or move is handled before the
		// next one arrives.
		p.Call("UnityEngine.Runtime", "Frame");
	}

	// ---- one test a job ----

	[Fact]
	public void TheMenusStartAMatchWithTheCharacterOpponentAndArenaChosenThere()
	{
		Player p = new Player(seed: 3);
		// Goes through arcade, character select, opponent 1 and then the arena screen's select
		// button, which loads the match.
		string screen = p.Do("click arcadeButton", "wait 1", "click selectButton", "wait 1", "click 1_Enemy_1", "wait 1",
		                     "click continueButton", "wait 1", "click selectButton", "wait 2");
		// The game scene's state, the portraits and the background show what the menus chose.
		Assert.Contains("[game: GAME_STATE]", screen);
		Assert.Contains("arcadePlayer=PlayerSprites/Avarin", screen);
		Assert.Contains("enemyPortrait=EnemySprites/op1", screen);
		Assert.Contains("currentBackground=BackgroundSprites/bg1", screen);
	}

	[Fact]
	public void StarsAppearUpToTheModesCountGrowPeakAndComeBackElsewhere()
	{
		Player p = Match();
		// After 2 s at least one star is still growing.
		Assert.Contains("Star(Clone)=grow", p.Do("wait 2"));
		object stars = Find(p, "StarsManager");
		// Keeps the first star object so its position can be compared after it has cycled.
		dynamic star = List(stars, "starsList")[0];
		object before = star.transform.position;
		// Polls up to 10 s for the first star to become tappable.
		for (int i = 0; i < 100 && !p.screen.Contains("tappable: Star(Clone)"); i++)
		{
			p.Do("wait 0.1");
		}
		Assert.Contains("tappable: Star(Clone)", p.screen);
		p.Do("wait 6");
		// Arcade fills to 15 stars; the endurance match below fills to 20.
		Assert.Equal(15, List(stars, "starsList").Count);
		// The same star object now stands somewhere else, so stars come back at new places rather
		// than staying put.
		Assert.NotEqual(before, star.transform.position);
		Player e = Match(endurance: true);
		e.Do("wait 8");
		Assert.Equal(20, List(Find(e, "StarsManager"), "starsList").Count);
	}

	[Fact]
	public void TappingPeakedStarsDrawsAShapeThatClosesOnItsFirstStarAndACrossingBreaksIt()
	{
		// Long peaks keep the stars tappable while the shape is drawn and thrown.
		Player p = Match(longPeaks: true);
		object patterns = Find(p, "StarPatternManager");
		// Nothing is selected before the first tap.
		Assert.Equal(0, Invoke(patterns, "GetStarsListSize"));
		(int x, int y) centre = Shape(p, 3);
		// The closing tap on the first star does not add a fourth selection: three stars show as
		// selected and the manager's list holds three.
		Assert.Equal(3, Regex.Matches(p.screen, "star-selected").Count);
		Assert.Equal(3, Invoke(patterns, "GetStarsListSize"));
		// Closing the shape makes the drag area tappable.
		Assert.Contains("tappable: DragAreaManager", p.Do("wait 0.2"));
		Throw(p, centre, 300, 0);
		object combo = Find(p, "ComboManager");
		// The throw records the size of the thrown shape in the combo's list.
		Assert.Equal(1, List(combo, "sizesList").Count);
		p.Do("wait 2");
		List<(int x, int y)> s = Stars(p, "star");
		// Picks four plain stars where a-b crosses c-d and taps them in that order. The third side
		// drawn, c-d, crosses the first side, a-b, and so breaks the shape. First throws if no
		// such four stars are on screen.
		foreach ((int x, int y) t in (from a in s from b in s from c in s from d in s where Crosses(a, b, c, d) select new[] { a, b, c, d }).First())
		{
			Tap(p, t);
		}
		// The break also clears the combo's recorded sizes.
		Assert.Contains("message=broken-shape", p.screen);
		Assert.Equal(0, List(combo, "sizesList").Count);
	}

	[Fact]
	public void DraggingTheShapeToASideThrowsItAndAppliesThatSide()
	{
		Player p = Match(longPeaks: true);
		// A three-star shape dragged 300 px right gives 300 points and 6 damage.
		string screen = Throw(p, Shape(p, 3), 300, 0);
		Assert.Contains("pointsLabel: \"300\"", screen);
		Assert.Contains("DamageLabel(Clone): \"-6\"", screen);
		// The opponent's health left after that single hit.
		Assert.Equal(24f, F(Find(p, "MatchManager"), "_enemyCurrentHealth"));
		Player e = Match(endurance: true, longPeaks: true);
		// In endurance the same shape dragged by (0, -250) shows +150 instead of damage.
		Assert.Contains("DamageLabel(Clone): \"+150\"", Throw(e, Shape(e, 3), 0, -250));
	}

	[Fact]
	public void ADamageBonusStarDoublesTheThrowsDamageAndShowsItsMessage()
	{
		Player p = Match();
		// Damage bonus star plus two plain ones, thrown the same way as in the test above.
		string screen = Throw(p, Shape(p, 3, "damage"), 300, 0);
		// -12 is twice the -6 of the plain three-star throw above.
		Assert.Contains("DamageLabel(Clone): \"-12\"", screen);
		Assert.Contains("messageTop=bonus-damage-1", screen);
	}

	[Fact]
	public void TappingAnAsteroidDiscardsTheShapeInProgressAndHitsThePlayer()
	{
		Player p = Match();
		// Both lists start as the same empty object; the loop replaces each on every pass.
		List<(int x, int y)> plain = new List<(int x, int y)>(), rocks = plain;
		// Waits up to 90 s for at least two plain stars and one asteroid to be on screen together.
		for (int i = 0; i < 900 && (plain.Count < 2 || rocks.Count == 0); i++)
		{
			p.Do("wait 0.1");
			plain = Stars(p, "star");
			rocks = Stars(p, "asteroid");
		}
		// Two taps start a shape without closing it.
		Tap(p, plain[0]);
		Tap(p, plain[1]);
		float health = F(Find(p, "MatchManager"), "_playerCurrentHealth");
		// Health is read before the asteroid tap so the loss can be measured.
		string screen = Tap(p, rocks[0]);
		// No star is left selected, so the shape in progress has been dropped.
		Assert.DoesNotContain("-selected", screen);
		Assert.Contains("DamageLabel(Clone): \"-3\"", screen);
		Assert.Contains("message=obstacle", screen);
		// The player loses exactly the 3 shown on the label.
		Assert.Equal(health - 3, F(Find(p, "MatchManager"), "_playerCurrentHealth"));
	}

	[Fact]
	public void GrowingShapesMakeACombo()
	{
		Player p = Match(enemy: 5, longPeaks: true);
		// Sizes 3, then 4, then 5 make the growing run. Opponent 5 keeps the match going through
		// all three throws.
		Throw(p, Shape(p, 3), 300, 0);
		Throw(p, Shape(p, 4), 300, 0);
		// The combo achievement flag is still 0 after two growing shapes.
		Assert.Equal(0, p.Pref("CREATE_A_COMBO"));
		// The third, five-star throw completes the run.
		string screen = Throw(p, Shape(p, 5), 300, 0);
		Assert.Contains("message=combo", screen);
		// 2.5 matches the multiplier for the run 3, 4, 5 in the combo rules test below.
		Assert.Equal(2.5f, F(Find(p, "ComboManager"), "_multiplier"));
		Assert.Equal(1, p.Pref("CREATE_A_COMBO"));
	}

	[Fact]
	public void WithTheSpecialBarFullTheWeaponButtonHitsTheOpponentAndFlashes()
	{
		Player p = Match(enemy: 7, longPeaks: true);
		object match = Find(p, "MatchManager");
		// 90 in the special bar puts it close to full before the throw.
		Field(match, "_specialCurrentValue").SetValue(match, 90f);
		// The throw by (0, -250) fills the bar, and the weapon button's background switches to its
		// on sprite.
		Assert.Contains("weaponBackground=character-UI-weaponbuttonOn", Throw(p, Shape(p, 3), 0, -250));
		string screen = p.Do("click weaponButton");
		// Opponent 7 takes 16 from the weapon; opponent 3 takes 32 in the weakness test below.
		Assert.Contains("DamageLabel(Clone): \"-16\"", screen);
		Assert.Contains("flash=flash", p.Do("wait 0.1"));
		// Using the weapon empties the bar.
		Assert.Equal(0f, F(match, "_specialCurrentValue"));
	}

	[Fact]
	public void TheOpponentAttacksEachTimeTheArcadeTimeBarFills()
	{
		Player p = Match();
		// No attack lands in the first 11 s.
		Assert.DoesNotContain("DamageLabel", p.Do("wait 11"));
		// The first attack lands between 11 s and 12 s and hits for 3.
		Assert.Contains("DamageLabel(Clone): \"-3\"", p.Do("wait 1"));
		Assert.Equal(18f, F(Find(p, "MatchManager"), "_playerCurrentHealth"));
		// The arcade clock has restarted after the attack, so it is below 1 s again.
		Assert.True(F(Find(p, "MatchManager"), "_timePassed") < 1);
	}

	[Fact]
	public void TheTutorialHoldsTheStarsBackUntilItsOk()
	{
		// Opponent 1 opens with the first tutorial.
		Player p = Match(enemy: 1);
		Assert.Contains("tutorialTexture=tutorial1", p.screen);
		// While the tutorial shows, no star appears and the clock stays at 0.
		Assert.DoesNotContain("Star(Clone)", p.Do("wait 4"));
		Assert.Equal(0f, F(Find(p, "MatchManager"), "_timePassed"));
		p.Do("click tutorialOkButton");
		Assert.Contains("Star(Clone)=grow", p.Do("wait 2"));
		// Opponent 6 shows the second tutorial and opponent 7 shows none.
		Assert.Contains("tutorialTexture=tutorial2", Match(enemy: 6).screen);
		Assert.DoesNotContain("tutorial", Match(enemy: 7).screen);
	}

	[Fact]
	public void AnEightStarShapeUnlocksItsAchievement()
	{
		Player p = Match(longPeaks: true);
		// Drawing and closing an eight-star shape is enough to unlock the achievement; no throw is
		// needed.
		Shape(p, 8);
		Assert.Equal(1, p.Pref("EIGHT_SIDED_SHAPE"));
		Assert.Contains("EIGHT_SIDED_SHAPE=EIGHT_SIDED_SHAPE", p.screen);
		Assert.Contains("unlockedMessage=achievement-unlocked", p.screen);
		Assert.Contains("message=shape-8", p.screen);
	}

	[Fact]
	public void VictoryDefeatAndTheEnduranceTimeOutEndInTheirStates()
	{
		Player p = Match(longPeaks: true);
		object match = Find(p, "MatchManager");
		// With 1 health left, one throw ends the match.
		Field(match, "_enemyCurrentHealth").SetValue(match, 1f);
		// The end message comes at once; the won state follows once the end fade is over.
		Assert.Contains("endMessage: \"Victory!\"", Throw(p, Shape(p, 3), 300, 0));
		Assert.Contains("[game: WON_MATCH_STATE]", p.Do("wait 2"));
		// Opponent 16 defeats the player within 12 s.
		Player d = Match(enemy: 16);
		Assert.Contains("endMessage: \"Defeat!\"", d.Do("wait 12"));
		Assert.Contains("[game: LOST_MATCH_STATE]", d.Do("wait 2"));
		Player e = Match(endurance: true);
		// Endurance runs out within 62 s.
		Assert.Contains("endMessage: \"Time's Up!\"", e.Do("wait 62"));
		Assert.Contains("[game: LOST_MATCH_STATE]", e.Do("wait 2"));
	}

	[Fact]
	public void PauseHidesTheStarsStopsTheClockAndIgnoresDrags()
	{
		// Draws and closes a shape, then pauses with it still closed.
		Player p = Match(longPeaks: true);
		(int x, int y) c = Shape(p, 3);
		object match = Find(p, "MatchManager");
		// 3 s pass before pausing, so the clock has a value to hold.
		string screen = p.Do("wait 3", "click pauseButton");
		Assert.Contains("[game: PAUSE_STATE]", screen);
		// Three star entries remain listed on the pause screen.
		Assert.Equal(3, Regex.Matches(screen, @"Star\(Clone\)=").Count);
		float clock = F(match, "_timePassed");
		// A throw-sized drag while paused scores nothing.
		Assert.Contains("pointsLabel: \"0\"", p.Do("drag " + c.x + " " + c.y + " " + (c.x + 300) + " " + c.y, "wait 2"));
		// The clock has not moved over the 2 s of pause.
		Assert.Equal(clock, F(match, "_timePassed"));
		Assert.Contains("[game: GAME_STATE]", p.Do("click resumeButton"));
		// After resuming, the same closed shape can still be thrown for the usual 300.
		Assert.Contains("pointsLabel: \"300\"", Throw(p, c, 300, 0));
	}

	// ---- the rules ----

	static IList NoStars(Player p)
	{
		// Builds an empty List of the game's Star type, since ProcessPattern takes a list of that
		// type from the game's own loaded copy.
		return (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(p.T("Star")));
	}

	[Fact]
	public void InArcadeUpGainsTimeRightDamagesDownGivesSpecialAndLeftHeals()
	{
		Player p = Match(enemy: 7);
		object match = Find(p, "MatchManager");
		// 6 s on the clock, so a time gain can be measured.
		Field(match, "_timePassed").SetValue(match, 6f);
		Field(match, "_playerCurrentHealth").SetValue(match, 5f);
		// ProcessPattern takes the stars, a direction index and the shape's size. Index 0 with
		// size 3 takes 5 s off the clock, from 6 to 1.
		Invoke(match, "ProcessPattern", NoStars(p), 0, 3);
		Assert.Equal(1f, F(match, "_timePassed"));
		Invoke(match, "ProcessPattern", NoStars(p), 1, 3);
		// Index 1 damages opponent 7, leaving 1994.
		Assert.Equal(1994f, F(match, "_enemyCurrentHealth"));
		Invoke(match, "ProcessPattern", NoStars(p), 2, 3);
		// Index 2 puts 15 into the special bar.
		Assert.Equal(15f, F(match, "_specialCurrentValue"));
		Invoke(match, "ProcessPattern", NoStars(p), 3, 3);
		// Index 3 heals 10, from 5 to 15.
		Assert.Equal(15f, F(match, "_playerCurrentHealth"));
		// Each of the four shapes scored 300, so the points total 1200.
		Assert.Equal(1200f, F(match, "_points"));
	}

	[Fact]
	public void InEnduranceUpGainsTimeByShapeSizeAndDownScoresPoints()
	{
		Player p = Match(endurance: true);
		p.Do("wait 1");
		object match = Find(p, "MatchManager");
		// 30 s on the endurance clock before the shapes.
		Field(match, "_timePassed").SetValue(match, 30f);
		Invoke(match, "ProcessPattern", NoStars(p), 0, 3);
		// Size 3 upward takes 12 s off, from 30 to 18, and scores nothing.
		Assert.Equal(18f, F(match, "_timePassed"));
		Assert.Equal(0f, F(match, "_points"));
		// Index 2 with size 4 scores 250 and leaves the clock unchanged.
		Invoke(match, "ProcessPattern", NoStars(p), 2, 4);
		Assert.Equal(250f, F(match, "_points"));
		Assert.Equal(18f, F(match, "_timePassed"));
		// A time bonus star adds to the size's time: (3 * 2 + 1 * 2) * 2 = 16.
		IList timeStar = NoStars(p);
		object star = List(Find(p, "StarsManager"), "starsList")[0];
		star.GetType().GetProperty("starBonusType").SetValue(star, Enum.Parse(p.T("Star+StarBonusType"), "TIME"));
		timeStar.Add(star);
		// The combo run is cleared before the bonus shape.
		Invoke(Find(p, "ComboManager"), "ClearCombo");
		Invoke(match, "ProcessPattern", timeStar, 0, 3);
		// 18 - 16 = 2 on the clock.
		Assert.Equal(2f, F(match, "_timePassed"));
	}

	[Fact]
	public void TheOpponentsBarAndAMessageEndTheirTweensWithoutErrors()
	{
		Player p = Match(enemy: 7);
		// Two quick changes, then the bar goes while both tweens run.
		object gui = Find(p, "GUIManager");
		object bar = Field(gui, "enemyHealthBarManager").GetValue(gui);
		// Two fraction changes in a row start overlapping tweens.
		Invoke(bar, "ChangeFraction", 0.5f);
		Invoke(bar, "ChangeFraction", 0.2f);
		// The bar object is destroyed while both tweens are still running.
		p.T("UnityEngine.Object").GetMethod("Destroy").Invoke(null, new[] { Field(bar, "enemyHealthBar").GetValue(bar) });
		// A further second of frames must report no errors.
		Assert.DoesNotContain("errors", p.Do("wait 1"));
		// A type 1 message on an object with no type 2 texture slides out and is removed.
		object messages = Field(gui, "massageManager").GetValue(gui);
		dynamic prefab = Field(messages, "massagePrefab").GetValue(messages);
		// Removing the prefab's type 2 texture is done on the prefab itself, so the message
		// created next comes from it without one.
		Field(prefab.GetComponent("InGameMassage"), "type2Texture").SetValue(prefab.GetComponent("InGameMassage"), null);
		// Creates a message of type 1 with second argument 0.
		Invoke(messages, "CreateInGameMassage", 1, 0);
		Assert.Single(List(messages, "massages"));
		p.Do("wait 3");
		// After 3 s the message has slid out and left the manager's list.
		Assert.Empty(List(messages, "massages"));
	}

	[Fact]
	public void TwoStarsDoNotCloseAndABrokenShapeRestartsFromItsLastStar()
	{
		Player p = Match(longPeaks: true);
		List<(int x, int y)> s = new List<(int x, int y)>();
		while (s.Count < 8)
		{
			p.Do("wait 0.1");
			s = Stars(p, "star");
		}
		// Taps s0, s1 and then s0 again: the only loop two stars can make.
		Tap(p, s[0]);
		Tap(p, s[1]);
		Tap(p, s[0]);
		// No drag area appears, so the two-star loop did not close.
		Assert.DoesNotContain("DragAreaManager", p.Do("wait 0.2"));
		(int x, int y)[] cross = (from c in s.Skip(2) from d in s.Skip(2) where Crosses(s[0], s[1], c, d) select new[] { c, d }).First();
		// c and d are two other plain stars whose segment crosses s0-s1. The second tap draws c-d
		// and breaks the shape.
		Tap(p, cross[0]);
		string screen = Tap(p, cross[1]);
		// Only one star is left selected after the break.
		Assert.Equal(1, Regex.Matches(screen, "star-selected").Count);
		// The selected star is d, the last star tapped, so the new shape starts from there.
		Assert.Contains("Star(Clone)=star-selected (" + cross[1].x + "," + cross[1].y + ")", screen);
	}

	[Fact]
	public void CombosGrowThreeFourFiveOrRepeatASizeAboveFourAndABreakInTheRunClearsThem()
	{
		Player p = Match();
		object combo = Find(p, "ComboManager");
		// Each size is added and then the multiplier is read at once, so each output matches the
		// size at the same position.
		Func<int, float> add = size => { Invoke(combo, "AddSize", size); return (float)Invoke(combo, "GetMultiplier"); };
		// 3, 4, 5 reach 2.5 and 6 goes on to 3, but 8 breaks the run and the multiplier drops back
		// to 1.
		Assert.Equal(new[] { 1f, 1f, 2.5f, 3f, 1f }, new[] { 3, 4, 5, 6, 8 }.Select(add).ToArray());
		// Starting again after the break, repeats of 5 count from the third one on, giving 3 and
		// then 4.
		Assert.Equal(new[] { 1f, 1f, 3f, 4f }, new[] { 5, 5, 5, 5 }.Select(add).ToArray());
		Invoke(combo, "ClearCombo");
		// After clearing, repeats of 4 never raise the multiplier, since only sizes above four
		// count when repeated.
		Assert.Equal(new[] { 1f, 1f, 1f }, new[] { 4, 4, 4 }.Select(add).ToArray());
	}

	[Fact]
	public void TheArcadeClockRunsFasterAsTheOpponentWeakens()
	{
		Player p = Match(enemy: 7);
		object match = Find(p, "MatchManager");
		p.Do("wait 2");
		// Changes the opponent's health by 1000 through the match's own method after 2 s of play.
		Invoke(match, "ChangeEnemyHealth", 1000f, true);
		float before = F(match, "_timePassed");
		p.Do("wait 1");
		// One second of play now adds 1.5 s to the clock, checked to 3 decimals.
		Assert.Equal(1.5f, F(match, "_timePassed") - before, 3);
	}

	[Fact]
	public void TheEndKeepsTheScoreAndTheOpponentsHealthLeftAndTheFirstResultWins()
	{
		Player p = Match(enemy: 16);
		object match = Find(p, "MatchManager");
		// Points and health are set before the defeat, which comes within 12 s.
		Field(match, "_points").SetValue(match, 1234f);
		Field(match, "_enemyCurrentHealth").SetValue(match, 250000f);
		// The scene manager records the score and the remaining health when the match ends.
		p.Do("wait 12");
		Assert.Equal(1234, (int)p.Get("GameSceneManager", "score"));
		// The 250000 set above comes back as 0.25.
		Assert.Equal(0.25f, (float)p.Get("GameSceneManager", "enemyLivePercentual"));
		// A hit that would kill the opponent after the defeat leaves its health unchanged, so the
		// first result stands.
		Invoke(match, "ChangeEnemyHealth", -1f, true);
		Assert.Equal(250000f, F(match, "_enemyCurrentHealth"));
		Assert.Contains("[game: LOST_MATCH_STATE]", p.Do("wait 2"));
	}

	[Fact]
	public void TheWeaponDealsDoubleAgainstTheOpponentsWeakness()
	{
		// Opponent 3 with the special bar full.
		Player p = Match(enemy: 3);
		object match = Find(p, "MatchManager");
		Field(match, "_specialCurrentValue").SetValue(match, 100f);
		// The weapon hits for 32, twice the 16 it does to opponent 7.
		Assert.Contains("DamageLabel(Clone): \"-32\"", p.Do("wait 2", "click weaponButton"));
	}

	[Fact]
	public void AShapeDraggedRightThenUpThenRightAgainKeepsItsPlaceOnEachChangeOfAxis()
	{
		Player p = Match(enemy: 7, longPeaks: true);
		(int x, int y) c = Shape(p, 3);
		p.Do("wait 0.2");
		// One touch is held down from the shape's centre for all fifteen moves.
		Finger(p, "TouchDown", c.x, c.y);
		// Three legs of five 20 px moves each: right, then along y, then right again.
		foreach ((int dx, int dy) step in new[] { (20, 0), (0, 20), (20, 0) })
		{
			for (int i = 0; i < 5; i++)
			{
				c = (c.x + step.dx, c.y + step.dy);
				// Each move goes through its own frame through Finger.
				Finger(p, "TouchMove", c.x, c.y);
			}
		}
		// Each change of axis re-anchors on the shape's own base, so only its first step is lost;
		// anchoring on the manager's fixed base would send x back to 0 on the second change.
		dynamic at = p.Get("Pattern", "basePosition");
		// The final base position, checked to 3 decimals.
		Assert.Equal(1.8f, (float)at.x, 3);
		Assert.Equal(0.8f, (float)at.y, 3);
	}
}
