// Stand-in for UnityEngine.GameObject: components, SetActive, Find by name, SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _keep;
		internal bool _asset;

		/// <summary>5 is Unity's UI layer: NGUI's, which EasyTouch does not pick.</summary>
		public int layer;
		readonly Transform _transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			Runtime.Register(this);
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		public Transform transform { get { return _transform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get { return _activeSelf && !_asset && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (_activeSelf != value)
			{
				_activeSelf = value;
				Runtime.Refresh(this);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Public List, array and string fields start empty, as Unity's serialiser leaves them.</summary>
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = this;
			if (c is MonoBehaviour)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					if (f.GetValue(c) != null)
					{
						continue;
					}
					if (f.FieldType == typeof(string))
					{
						f.SetValue(c, "");
					}
					else if (f.FieldType.IsArray)
					{
						f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					}
					else if (f.FieldType.IsGenericType && typeof(IList).IsAssignableFrom(f.FieldType))
					{
						f.SetValue(c, Activator.CreateInstance(f.FieldType));
					}
				}
			}
			_components.Add(c);
			Runtime.Refresh(this);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in _components)
			{
				if (c.GetType().Name == type)
				{
					return c;
				}
			}
			return null;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in _components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					Runtime.Call(mb, methodName, value);
				}
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Runtime.objects)
			{
				// Matches the whole name only, so a name with '/' is not read as a hierarchy path
				// as Unity's Find does; the first match in Runtime.objects order wins.
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		/// <summary>This object and everything under it, parents first.</summary>
		public List<GameObject> Subtree()
		{
			List<GameObject> list = new List<GameObject>();
			list.Add(this);
			for (int i = 0; i < list.Count; i++)
			{
				foreach (Transform child in list[i]._transform._children)
				{
					list.Add(child.gameObject);
				}
			}
			return list;
		}
	}
}
