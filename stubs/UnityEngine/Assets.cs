// Stand-ins for Unity's assets and Resources: a load gives a blank placeholder of the asked type
// named by its path; nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		/// <summary>
		/// Always one second here, whatever clip was loaded; Unity gives the clip's real length.
		/// </summary>
		public float length { get { return 1f; } }
	}

	public class Texture : Object
	{
	}

	public sealed class Texture2D : Texture
	{
	}

	public sealed class Sprite : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureScale { get; set; }
	}

	public sealed class Resources
	{
		static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Texture2D));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			// A missing path still gives a new blank asset of the asked type, where Unity returns
			// null.
			if (!_loaded.TryGetValue(path, out Object asset) || !systemTypeInstance.IsInstanceOfType(asset))
			{
				asset = (Object)Activator.CreateInstance(systemTypeInstance);
				asset.name = path;
				_loaded[path] = asset;
			}
			return asset;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(_loaded))
			{
				if (ReferenceEquals(pair.Value, assetToUnload))
				{
					_loaded.Remove(pair.Key);
				}
			}
		}
	}
}
