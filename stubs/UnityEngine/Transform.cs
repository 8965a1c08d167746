// Stand-in for UnityEngine.Transform: parent and children, local and world position kept
// consistent through the parents' scale (rotation is kept but does not move children).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// World values are worked out up the parent chain on each read.
	/// </summary>
	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		Vector3 _localPosition;
		Vector3 _localScale = Vector3.one;

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		public Vector3 lossyScale
		{
			get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
		}

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, _localPosition); }
			set { _localPosition = _parent == null ? value : Divide(value - _parent.position, _parent.lossyScale); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			// Unlike Unity, this sets localRotation, so under a rotated parent the world rotation
			// read back is not value.
			set { localRotation = value; }
		}

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return _parent == null ? this : _parent.root; }
		}

		public void SetParent(Transform value, bool worldPositionStays)
		{
			Vector3 world = position;
			Vector3 scale = lossyScale;
			if (_parent != null)
			{
				_parent._children.Remove(this);
			}
			_parent = value;
			if (value != null)
			{
				value._children.Add(this);
			}
			if (worldPositionStays)
			{
				// Unity also keeps the world rotation here; this leaves localRotation as it was.
				position = world;
				_localScale = value == null ? scale : Divide(scale, value.lossyScale);
			}
			Runtime.Refresh(gameObject);
		}

		public int childCount { get { return _children.Count; } }

		public Transform GetChild(int index)
		{
			return _children[index];
		}

		/// <summary>A direct child by name; a path "a/b" goes down one level a step.</summary>
		public Transform FindChild(string name)
		{
			Transform found = this;
			foreach (string part in name.Split('/'))
			{
				found = found._children.Find(c => c.name == part);
				if (found == null)
				{
					return null;
				}
			}
			return found;
		}

		public void Rotate(Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		}

		static Vector3 Divide(Vector3 v, Vector3 by)
		{
			return new Vector3(by.x == 0 ? 0 : v.x / by.x, by.y == 0 ? 0 : v.y / by.y, by.z == 0 ? 0 : v.z / by.z);
		}
	}
}
