// Stand-ins for Unity's player services: Application (levels and URLs), Time, Screen, Input,
// Random, Debug, PlayerPrefs (kept in a file by the host, as a phone keeps them) and the enums
// the game names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		internal static int _loadedLevel = -1;

		public static int loadedLevel { get { return _loadedLevel; } }

		/// <summary>Ends the frame's work as Unity does: the level is built at the end of the frame.</summary>
		public static void LoadLevel(int index)
		{
			Runtime._pendingLevel = index;
			Runtime.Say("load level " + index);
		}

		public static void OpenURL(string url)
		{
			Runtime.Say("open URL " + url);
		}
	}

	public sealed class Time
	{
		internal static float _deltaTime;
		internal static float _time;
		internal static int _frameCount;

		public static float deltaTime { get { return _deltaTime; } }
		public static float time { get { return _time; } }
		public static int frameCount { get { return _frameCount; } }
	}

	public sealed class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public sealed class Input
	{
		/// <summary>Keys pressed this frame, given by the host.</summary>
		public static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key)
		{
			return pressed.Contains(key);
		}
	}

	public enum KeyCode
	{
		None, Space, A, D, E, F, Q, R, S, T, W, Y
	}

	public enum iPhoneGeneration
	{
		Unknown, iPhone5, iPhone5C, iPhone5S
	}

	public sealed class Random
	{
		static System.Random _random = new System.Random();

		public static int seed
		{
			set { _random = new System.Random(value); }
		}

		public static int Range(int min, int max)
		{
			return max <= min ? min : _random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)_random.NextDouble() * (max - min);
		}
	}

	public sealed class Debug
	{
		public static void Log(object message)
		{
			Runtime.log.WriteLine(message);
		}
	}

	public sealed class PlayerPrefs
	{
		static readonly SortedDictionary<string, object> _values = new SortedDictionary<string, object>();

		/// <summary>The file the host keeps them in; null keeps them in memory only.</summary>
		public static string path;

		public static IEnumerable<KeyValuePair<string, object>> all { get { return _values; } }

		public static bool HasKey(string key) { return _values.ContainsKey(key); }
		public static void DeleteKey(string key) { _values.Remove(key); }
		public static void SetInt(string key, int value) { _values[key] = value; }
		public static void SetFloat(string key, float value) { _values[key] = value; }
		public static void SetString(string key, string value) { _values[key] = value; }
		public static int GetInt(string key) { return _values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return _values.TryGetValue(key, out object v) && v is float f ? f : 0f; }
		public static string GetString(string key) { return _values.TryGetValue(key, out object v) && v is string s ? s : ""; }

		/// <summary>Reads the file at path, one "type key value" a line, tab separated.</summary>
		public static void Load()
		{
			if (path == null || !File.Exists(path))
			{
				return;
			}
			_values.Clear();
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string value = parts[2].Replace("\\t", "\t").Replace("\\n", "\n").Replace("\\\\", "\\");
				switch (parts[0])
				{
					case "int": _values[parts[1]] = int.Parse(value, CultureInfo.InvariantCulture); break;
					case "float": _values[parts[1]] = float.Parse(value, CultureInfo.InvariantCulture); break;
					default: _values[parts[1]] = value; break;
				}
			}
		}

		public static void Save()
		{
			if (path == null)
			{
				return;
			}
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in _values)
			{
				string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture).Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t");
				lines.Add(type + "\t" + pair.Key + "\t" + value);
			}
			File.WriteAllLines(path, lines);
		}
	}
}
