// The host's session: does Unity's part for the game. It loads level 0, runs frames of 1/30 s,
// turns typed commands into touches, drags and clicks, and prints what is on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Screen empties Runtime.said and Runtime.errors after printing them. Each report therefore shows
/// only what was asked and what failed since the previous report.
/// </summary>
public class Session
{
	/// <summary>Starts the game as the engine does: PlayerPrefs from the file, then level 0.</summary>
	public Session(string prefsPath, int? seed)
	{
		// The builder must be set before LoadLevel(0) below. Every level other than 0 builds the
		// game scene.
		Runtime.levelBuilder = level => {
			if (level == 0)
			{
				MenusScene.Build();
			}
			else
			{
				GameScene.Build();
			}
		};
		PlayerPrefs.path = prefsPath;
		// Prefs are loaded before the level, so the scene's components can read saved values while
		// they start.
		PlayerPrefs.Load();
		if (seed.HasValue)
		{
			// The seed is set before the level loads, so any randomness used while building and
			// starting the scene is repeatable.
			UnityEngine.Random.seed = seed.Value;
		}
		Application.LoadLevel(0);
		// Two frames pass before Main prints the first screen, so that screen shows the scene
		// after its first updates rather than straight after it was built.
		Frames(2);
	}

	public bool quit { get; private set; }

	/// <summary>Carries out one command and returns the screen after it.</summary>
	public string Run(string line)
	{
		// Only spaces separate words, and runs of spaces collapse. "  tap  3 4 " becomes tap, 3,
		// 4. Tabs are not treated as separators.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return Screen();
		}
		// This is the number of arguments each command needs. Extra words after them are ignored,
		// and commands not listed here need none.
		int count = words[0] == "click" || words[0] == "wait" ? 1 : words[0] == "tap" ? 2 : words[0] == "drag" ? 4 : 0;
		if (words.Length - 1 < count)
		{
			return "missing arguments in: " + line + "\n";
		}
		// Arguments are parsed with the invariant culture. "1.5" parses, but "1,5" is reported as
		// a bad number. Click's argument is a name, so it is not checked.
		if (words[0] != "click" && words.Skip(1).Take(count).Any(w => !float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out _)))
		{
			return "bad numbers in: " + line + "\n";
		}
		string problem = null;
		// An exception is stored rather than printed. problem stays null, so the screen is still
		// returned, and the error's first line appears in its errors section.
		try
		{
			problem = Do(words);
		}
		catch (Exception e)
		{
			// The game's own code threw outside a message, in a touch handler say: Unity logs it and goes on.
			Runtime.errors.Add(e.ToString());
		}
		return problem != null ? problem + "\n" : Screen();
	}

	string Do(string[] w)
	{
		switch (w[0])
		{
			case "click":
				// The button must be active, have its position inside the screen and not be under
				// a blocker. OnClick is sent directly, with no touch.
				GameObject button = OnScreen().FirstOrDefault(go => go.name == w[1] && go.GetComponent<CustomButton>() != null && !Covered(go));
				if (button == null)
				{
					return "no button " + w[1] + " on the screen";
				}
				button.SendMessage("OnClick");
				Frames(1);
				return null;
			case "tap":
				Vector2 p = Point(w, 1);
				EasyTouch.TouchDown(p);
				Frames(1);
				// Picking uses the UI layer only, while TouchDown picked outside it. Gesture
				// handlers and the UI click therefore each see their own object.
				GameObject picked = EasyTouch.Pick(p, true);
				EasyTouch.TouchUp(p);
				if (picked != null && !Covered(picked))
				{
					picked.SendMessage("OnClick");
				}
				Frames(1);
				return null;
			case "drag":
				Drag(Point(w, 1), Point(w, 3));
				return null;
			case "wait":
				// The time is converted to frames at 30 per second and rounded. "wait 0.5" runs 15
				// frames, "wait 0.01" runs none, and a negative time runs none.
				Frames((int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 30));
				return null;
			case "pause":
			case "resume":
				Runtime.SendToAll("OnApplicationPause", w[0] == "pause");
				Frames(1);
				return null;
			case "notify":
				if (!EtceteraAndroid.DeliverNext())
				{
					return "no notification scheduled";
				}
				Frames(1);
				return null;
			case "prefs":
				// The result is not null, so Run prints only the key and value lines, without the
				// screen.
				return string.Join("\n", PlayerPrefs.all.Select(kv => kv.Key + " = " + kv.Value));
			case "quit":
				// Main also saves after its loop. Saving here writes the file before quit ends the
				// loop.
				PlayerPrefs.Save();
				quit = true;
				return "bye";
			default:
				return "unknown command " + w[0] + " (click NAME, tap X Y, drag X1 Y1 X2 Y2, wait SECONDS, pause, resume, notify, prefs, quit)";
		}
	}

	static Vector2 Point(string[] w, int i)
	{
		return new Vector2(float.Parse(w[i], CultureInfo.InvariantCulture), float.Parse(w[i + 1], CultureInfo.InvariantCulture));
	}

	/// <summary>A finger down at a, moved to b over ten frames, then lifted.</summary>
	void Drag(Vector2 a, Vector2 b)
	{
		// Each step moves one tenth of the way. "drag 0 0 100 0" moves through (10,0) up to
		// (100,0) and takes 12 frames in total.
		const int steps = 10;
		EasyTouch.TouchDown(a);
		// The view is read once, just after the finger goes down. That same view receives every
		// step and the Release.
		UIScrollView scroll = UIScrollView.active;
		Frames(1);
		for (int i = 1; i <= steps; i++)
		{
			Vector2 step = (b - a) * (1f / steps);
			EasyTouch.TouchMove(a + step * i);
			if (scroll != null)
			{
				scroll.Drag(step);
			}
			Frames(1);
		}
		EasyTouch.TouchUp(b);
		if (scroll != null)
		{
			scroll.Release();
		}
		Frames(1);
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Runtime.Frame();
		}
	}

	static Vector3 ScreenPoint(Component c)
	{
		// With no main camera, every object maps to (0,0). Inside counts that point as on screen.
		return Camera.main == null ? Vector3.zero : Camera.main.WorldToScreenPoint(c.transform.position);
	}

	static bool Inside(Vector3 p)
	{
		// The bounds are inclusive: a point exactly on the screen's edge counts as inside.
		return p.x >= 0 && p.x <= UnityEngine.Screen.width && p.y >= 0 && p.y <= UnityEngine.Screen.height;
	}

	static IEnumerable<GameObject> OnScreen()
	{
		// ToList takes a snapshot, so handlers that create or destroy objects while a caller loops
		// over it do not break the loop.
		return Runtime.objects.Where(go => go.activeInHierarchy && Inside(ScreenPoint(go.transform))).ToList();
	}

	/// <summary>NGUI gives a touch to the topmost widget: a shown modal panel's blocker covers what is not on that panel.</summary>
	static bool Covered(GameObject go)
	{
		// Any active Blocker covers everything outside its parent's subtree. A Blocker with no
		// parent covers every object, because Under never matches a null root.
		return Runtime.objects.Any(b => b.name == "Blocker" && b.activeInHierarchy && !Under(go.transform, b.transform.parent));
	}

	/// <summary>
	/// t itself counts as under root.
	/// </summary>
	static bool Under(Transform t, Transform root)
	{
		for (; t != null; t = t.parent)
		{
			if (t == root)
			{
				return true;
			}
		}
		return false;
	}

	static string At(Component c)
	{
		Vector3 p = ScreenPoint(c);
		// Math.Round rounds halves to even, so 2.5 prints as 2.
		return " (" + Math.Round(p.x) + "," + Math.Round(p.y) + ")";
	}

	/// <summary>The scene and state, labels, buttons, pictures, tappable objects and what the plug-ins were asked.</summary>
	public string Screen()
	{
		StringBuilder s = new StringBuilder();
		if (Application.loadedLevel == 0 && MenusSceneManager.instance != null)
		{
			s.Append("[menus: " + MenusSceneManager.instance.currentState + "]\n");
		}
		else if (Application.loadedLevel == 1 && GameSceneManager.instance != null)
		{
			s.Append("[game: " + GameSceneManager.instance.currentState + "]\n");
		}
		List<string> labels = new List<string>(), buttons = new List<string>(), pictures = new List<string>(), tappable = new List<string>();
		foreach (GameObject go in OnScreen())
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.enabled && label.color.a > 0.01f && !string.IsNullOrEmpty(label.text))
			{
				labels.Add(go.name + ": \"" + label.text.Replace("\n", " ") + "\"");
			}
			bool isButton = go.GetComponent<CustomButton>() != null;
			UISprite sprite = go.GetComponent<UISprite>();
			if (isButton && !Covered(go))
			{
				// A sprite name is shown only when it differs from the object's name. A backButton
				// drawn with the sprite "back" prints as backButton=back, followed by its
				// position.
				bool drawn = sprite != null && !string.IsNullOrEmpty(sprite.spriteName) && sprite.spriteName != go.name;
				buttons.Add(go.name + (drawn ? "=" + sprite.spriteName : "") + At(go.transform));
			}
			UITexture texture = go.GetComponent<UITexture>();
			if (texture != null && texture.enabled && texture.color.a > 0.01f && texture.mainTexture != null)
			{
				pictures.Add(go.name + "=" + texture.mainTexture.name + At(go.transform));
			}
			// A button's sprite is left out of pictures. An object that has both a UISprite and a
			// SpriteRenderer is listed twice.
			if (sprite != null && !isButton && sprite.enabled && sprite.color.a > 0.01f && !string.IsNullOrEmpty(sprite.spriteName))
			{
				pictures.Add(go.name + "=" + sprite.spriteName + At(go.transform));
			}
			SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
			if (renderer != null && renderer.sprite != null && renderer.color.a > 0.01f)
			{
				pictures.Add(go.name + "=" + renderer.sprite.name + At(go.transform));
			}
			Collider collider = go.GetComponent<Collider>();
			// Blockers are left out of tappable, like buttons.
			if (collider != null && collider.enabled && !isButton && go.name != "Blocker")
			{
				tappable.Add(go.name + At(go.transform));
			}
		}
		Section(s, "labels", labels);
		Section(s, "buttons", buttons);
		Section(s, "pictures", pictures);
		Section(s, "tappable", tappable);
		Section(s, "asked", Runtime.said);
		// Only the first line of each stored exception text is printed.
		Section(s, "errors", Runtime.errors.Select(e => e.Split('\n')[0]).ToList());
		Runtime.said.Clear();
		Runtime.errors.Clear();
		return s.ToString();
	}

	static void Section(StringBuilder s, string title, List<string> lines)
	{
		// Empty sections are left out, so a screen with nothing to report prints just its header
		// line.
		if (lines.Count > 0)
		{
			s.Append(title + ": " + string.Join(" | ", lines) + "\n");
		}
	}
}
