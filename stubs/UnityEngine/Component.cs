// Stand-ins for UnityEngine.Component, Behaviour, MonoBehaviour, Collider, Camera and the
// renderers: they hold what the game sets; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }

		public Transform transform { get { return _gameObject.transform; } }

		public override string name
		{
			get { return _gameObject.name; }
			set { _gameObject.name = value; }
		}

		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() where T : Component
		{
			return _gameObject.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return _gameObject.GetComponent(type);
		}
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					Runtime.Refresh(gameObject);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _isOn;
		internal bool _started;
	}

	/// <summary>A box for picking: size and center in the object's own units.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	/// <summary>Orthographic, 100 pixels a world unit, its position at the centre of the screen.</summary>
	public sealed class Camera : Behaviour
	{
		public const float pixelsPerUnit = 100f;
		static Camera _main;

		/// <summary>
		/// Picks the first enabled camera on an active object in Runtime.objects order, whatever
		/// its tag; Unity returns the camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				if (_main == null || !_main.gameObject.activeInHierarchy)
				{
					_main = null;
					foreach (GameObject go in Runtime.objects)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled && go.activeInHierarchy)
						{
							_main = c;
							break;
						}
					}
				}
				return _main;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			// Camera rotation and orthographic size are ignored, unlike Unity; with an
			// 800-pixel-wide screen and the camera at x 0, screen x 500 gives world x 1.
			return new Vector3((position.x - Screen.width / 2f) / pixelsPerUnit + p.x, (position.y - Screen.height / 2f) / pixelsPerUnit + p.y, p.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3((position.x - p.x) * pixelsPerUnit + Screen.width / 2f, (position.y - p.y) * pixelsPerUnit + Screen.height / 2f, position.z - p.z);
		}
	}

	public class Renderer : Component
	{
		Material _material;

		public Material material
		{
			get { return _material ?? (_material = new Material()); }
			set { _material = value; }
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class LineRenderer : Renderer
	{
		public readonly List<Vector3> positions = new List<Vector3>();

		public void SetVertexCount(int count)
		{
			while (positions.Count < count)
			{
				positions.Add(Vector3.zero);
			}
			positions.RemoveRange(count, positions.Count - count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}
	}
}
