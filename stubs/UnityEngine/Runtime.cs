// Stand-in for the Unity engine's player loop: the host's side of the engine. It keeps the live
// scene objects, sends Unity's messages by name, runs frames, destroys at the end of a frame and
// loads levels through the builder the host registered. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Runtime
	{
		/// <summary>Builds level i as its scene file would hold it; set by the host.</summary>
		public static Action<int> levelBuilder;

		public static float frameDelta = 1f / 30f;

		/// <summary>What the stand-ins were asked since the host last cleared it.</summary>
		public static readonly List<string> said = new List<string>();

		/// <summary>Exceptions thrown by the game's messages; the frame goes on, as in Unity.</summary>
		public static readonly List<string> errors = new List<string>();

		/// <summary>Where Debug.Log writes; nowhere unless the host says so.</summary>
		public static System.IO.TextWriter log = System.IO.TextWriter.Null;

		static readonly List<GameObject> _objects = new List<GameObject>();
		public static IReadOnlyList<GameObject> objects { get { return _objects; } }

		internal static readonly List<Object> _toDestroy = new List<Object>();
		internal static int _pendingLevel = -1;
		internal static int _loading;

		public static void Say(string line)
		{
			said.Add(line);
		}

		internal static void Register(GameObject go)
		{
			_objects.Add(go);
		}

		/// <summary>Takes a built hierarchy out of the scene: a prefab, used only through Instantiate.</summary>
		public static void MakeAsset(GameObject root)
		{
			foreach (GameObject go in root.Subtree())
			{
				go._asset = true;
				_objects.Remove(go);
			}
		}

		/// <summary>Runs one frame: Start where due, Update, OnGUI, then the end of the frame.</summary>
		public static void Frame()
		{
			Time._deltaTime = frameDelta;
			Time._time += frameDelta;
			Time._frameCount++;
			foreach (MonoBehaviour mb in Behaviours())
			{
				Started(mb);
			}
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (Started(mb))
				{
					Call(mb, "Update");
				}
			}
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb._started && Running(mb))
				{
					Call(mb, "OnGUI");
				}
			}
			Input.pressed.Clear();
			EndOfFrame();
		}

		/// <summary>Sends a message to every running behaviour, as Unity does with OnApplicationPause.</summary>
		public static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (Running(mb))
				{
					Call(mb, message, arg);
				}
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in _objects.ToArray())
			{
				if (go.activeInHierarchy)
				{
					foreach (Component c in go._components)
					{
						if (c is MonoBehaviour mb)
						{
							list.Add(mb);
						}
					}
				}
			}
			return list;
		}

		static bool Running(MonoBehaviour mb)
		{
			return !mb._destroyed && mb._isOn;
		}

		static bool Started(MonoBehaviour mb)
		{
			if (!Running(mb))
			{
				return false;
			}
			if (!mb._started)
			{
				mb._started = true;
				Call(mb, "Start");
			}
			return Running(mb);
		}

		internal static void EndOfFrame()
		{
			while (_toDestroy.Count > 0)
			{
				Object[] list = _toDestroy.ToArray();
				_toDestroy.Clear();
				foreach (Object o in list)
				{
					DestroyNow(o);
				}
			}
			if (_pendingLevel >= 0)
			{
				int level = _pendingLevel;
				_pendingLevel = -1;
				LoadNow(level);
			}
		}

		static void LoadNow(int level)
		{
			foreach (GameObject go in _objects.ToArray())
			{
				if (go.transform.parent == null && !go._keep && !go._destroyed)
				{
					DestroyNow(go);
				}
			}
			Application._loadedLevel = level;
			_loading++;
			try
			{
				if (levelBuilder != null)
				{
					levelBuilder(level);
				}
			}
			finally
			{
				_loading--;
			}
			foreach (GameObject go in _objects.ToArray())
			{
				if (go.transform.parent == null)
				{
					Refresh(go);
				}
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null)
			{
				return;
			}
			GameObject root = o as GameObject;
			if (root == null)
			{
				Component c = (Component)o;
				if (c is Transform)
				{
					return;
				}
				Ending(c);
				c.gameObject._components.Remove(c);
				c._destroyed = true;
				return;
			}
			List<GameObject> subtree = root.Subtree();
			foreach (GameObject go in subtree)
			{
				foreach (Component c in go._components.ToArray())
				{
					Ending(c);
				}
			}
			if (root.transform._parent != null)
			{
				root.transform._parent._children.Remove(root.transform);
			}
			foreach (GameObject go in subtree)
			{
				foreach (Component c in go._components)
				{
					c._destroyed = true;
				}
				go._destroyed = true;
				_objects.Remove(go);
			}
		}

		static void Ending(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
			{
				return;
			}
			if (mb._isOn)
			{
				mb._isOn = false;
				Call(mb, "OnDisable");
			}
			if (mb._awoken)
			{
				mb._awoken = false;
				Call(mb, "OnDestroy");
			}
		}

		/// <summary>
		/// Brings the behaviours of a hierarchy in line with their objects: Awake the first time an
		/// object is active, OnEnable and OnDisable as the behaviour starts or stops running.
		/// </summary>
		internal static void Refresh(GameObject root)
		{
			if (_loading > 0 || root._asset || root._destroyed)
			{
				return;
			}
			foreach (GameObject go in root.Subtree())
			{
				foreach (Component c in go._components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb._destroyed)
					{
						continue;
					}
					bool active = go.activeInHierarchy && !go._destroyed;
					if (active && !mb._awoken)
					{
						mb._awoken = true;
						Call(mb, "Awake");
					}
					bool on = active && mb.enabled && go.activeInHierarchy;
					if (on != mb._isOn)
					{
						mb._isOn = on;
						Call(mb, on ? "OnEnable" : "OnDisable");
					}
				}
			}
		}

		static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo Find(Type type, string name)
		{
			if (_methods.TryGetValue((type, name), out MethodInfo found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			_methods[(type, name)] = found;
			return found;
		}

		/// <summary>Calls a message by name, public or private; a parameterless receiver takes any call.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null)
			{
				return false;
			}
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				string error = mb.GetType().Name + "." + name + ": " + e.InnerException;
				errors.Add(error);
				Console.Error.WriteLine(error);
			}
			return true;
		}
	}
}
