// Plays the game through the host as a person would, each Player in a fresh copy of the game's
// assemblies, so statics start anew as in a new run of the program.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

public sealed class Player
{
	sealed class Context : AssemblyLoadContext
	{
		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return name.Name is "Host" or "Game" or "Stubs" ? LoadFromAssemblyPath(path) : null;
		}
	}

	readonly Context _context = new Context();
	readonly object _session;

	public string screen;

	/// <summary>Starts the game; before runs first, in the new copy (to set PlayerPrefs, say).</summary>
	public Player(string prefsPath = null, int seed = 1, Action<Player> before = null)
	{
		if (before != null)
		{
			before(this);
		}
		_session = Activator.CreateInstance(T("Session"), prefsPath, (int?)seed);
		screen = (string)T("Session").GetMethod("Screen").Invoke(_session, null);
	}

	/// <summary>Types the commands; returns the screen printed after the last.</summary>
	public string Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			screen = (string)T("Session").GetMethod("Run").Invoke(_session, new object[] { command });
		}
		return screen;
	}

	public Type T(string name)
	{
		foreach (string assembly in new[] { "Host", "Game", "Stubs" })
		{
			Type type = _context.LoadFromAssemblyName(new AssemblyName(assembly)).GetType(name);
			if (type != null)
			{
				return type;
			}
		}
		throw new ArgumentException("no type " + name);
	}

	/// <summary>Calls a static method of the game's copy, e.g. Call("UnityEngine.PlayerPrefs", "GetInt", "COINS").</summary>
	public object Call(string type, string method, params object[] args)
	{
		return T(type).GetMethods().First(m => m.Name == method && m.IsStatic && m.GetParameters().Length == args.Length
		                                       && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(args.Select(a => a.GetType()))).Invoke(null, args);
	}

	public object Get(string type, string member)
	{
		Type t = T(type);
		FieldInfo f = t.GetField(member, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
		return f != null ? f.GetValue(null) : t.GetProperty(member, BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy).GetValue(null);
	}

	public void Set(string type, string member, object value)
	{
		T(type).GetField(member, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
	}

	public int Pref(string key)
	{
		return (int)Call("UnityEngine.PlayerPrefs", "GetInt", key);
	}

	public void SetPref(string key, int value)
	{
		Call("UnityEngine.PlayerPrefs", "SetInt", key, value);
	}
}
