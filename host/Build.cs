// Shorthands for building scene objects in code, as Unity's scene and prefab files would hold them.
using System;
using System.Reflection;
using UnityEngine;

public static class Build
{
	/// <summary>A new object under parent (null: a scene root) at a local position.</summary>
	public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
	{
		return Go(name, parent, x, y).AddComponent<T>();
	}

	/// <summary>An NGUI button: a sprite, a collider of w x h units for touches and a CustomButton.</summary>
	public static CustomButton Button(string name, Transform parent, float x = 0, float y = 0, float w = 160, float h = 60)
	{
		GameObject go = Go(name, parent, x, y);
		go.layer = 5;
		go.AddComponent<UISprite>().spriteName = name;
		Tappable(go, w, h);
		return go.AddComponent<CustomButton>();
	}

	public static Collider Tappable(GameObject go, float w, float h)
	{
		Collider collider = go.AddComponent<Collider>();
		collider.size = new Vector3(w, h, 1);
		return collider;
	}

	/// <summary>A modal panel's full-screen collider: NGUI then gives no touch to what is not on the panel.</summary>
	public static void Blocker(Transform panel)
	{
		GameObject go = Go("Blocker", panel);
		go.layer = 5;
		Tappable(go, Screen.width, Screen.height);
	}

	/// <summary>
	/// Gives every public widget, button, object or transform field of c that is still empty a
	/// child of parent named after the field.
	/// </summary>
	public static void Fill(Component c, Transform parent)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (f.GetValue(c) is UnityEngine.Object o && o != null)
			{
				continue;
			}
			Type t = f.FieldType;
			if (t == typeof(CustomButton))
			{
				f.SetValue(c, Button(f.Name, parent));
			}
			else if (t == typeof(GameObject))
			{
				f.SetValue(c, Go(f.Name, parent));
			}
			else if (t == typeof(Transform))
			{
				f.SetValue(c, Go(f.Name, parent).transform);
			}
			else if (t == typeof(UILabel) || t == typeof(UISprite) || t == typeof(UITexture) || t == typeof(UIPanel)
			         || t == typeof(UIAnchor) || t == typeof(UIScrollView) || t == typeof(UIWrapContent))
			{
				f.SetValue(c, Go(f.Name, parent).AddComponent(t));
			}
		}
	}

	/// <summary>Takes a built hierarchy out of the scene: it is a prefab, used through Instantiate.</summary>
	public static GameObject Prefab(GameObject root)
	{
		Runtime.MakeAsset(root);
		return root;
	}
}
