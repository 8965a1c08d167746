// Stand-in for UnityEngine.Object: names, Unity's null comparison (a destroyed object equals
// null), Destroy at the end of the frame, DontDestroyOnLoad and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Fake null comes from _destroyed; Destroy only queues for Runtime's end of frame; Instantiate
	/// clones by reflection.
	/// </summary>
	public class Object
	{
		internal bool _destroyed;
		string _name = "";

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = ReferenceEquals(x, null) || x._destroyed;
			bool yNull = ReferenceEquals(y, null) || y._destroyed;
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : (other == null && _destroyed);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name;
		}

		public static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !Runtime._toDestroy.Contains(obj))
			{
				Runtime._toDestroy.Add(obj);
			}
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}

		/// <summary>
		/// A non-root target keeps its whole root here, whereas Unity keeps only root objects and
		/// warns for others.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject._keep = true;
		}

		/// <summary>
		/// Clones a whole hierarchy with its components and their serialised fields; references that
		/// lead inside the original hierarchy are pointed at the clones.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			Runtime._loading++;
			GameObject clone;
			try
			{
				clone = CloneTree(source, null, map);
				clone.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component c && !(c is Transform))
					{
						CopyFields(c, (Component)pair.Value, map);
					}
				}
				clone.transform.position = position;
				clone.transform.rotation = rotation;
			}
			finally
			{
				Runtime._loading--;
			}
			Runtime.Refresh(clone);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go._activeSelf = source._activeSelf;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.SetParent(parent, false);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source._components)
			{
				if (!(c is Transform))
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy._gameObject = go;
					go._components.Add(copy);
					map[c] = copy;
				}
			}
			foreach (Transform child in source.transform._children)
			{
				CloneTree(child.gameObject, go.transform, map);
			}
			return go;
		}

		/// <summary>
		/// Copies what Unity would serialise: public fields of the game's classes, and the whole
		/// state of the stand-ins' own classes (their private fields are NGUI's serialised ones).
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b)
			{
				((Behaviour)to)._enabled = b._enabled;
			}
			if (from is Collider col)
			{
				((Collider)to).enabled = col.enabled;
			}
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool own = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Unity copies by its serialisation rules instead: private SerializeField
					// fields of the game's classes are copied there but not here, and public
					// NonSerialized ones are copied here but not there.
					if ((f.IsPublic || own) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						f.SetValue(to, Map(f.GetValue(from), map));
					}
				}
			}
		}

		static object Map(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			}
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(Map(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(Map(item, map));
				}
				return copy;
			}
			// Instances of the game's serializable classes stay shared with the original here,
			// where Unity gives the clone its own copy.
			return value;
		}
	}
}
