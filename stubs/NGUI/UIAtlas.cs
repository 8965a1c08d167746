// Stand-in for NGUI's UIAtlas: holds its sprite material (made on first use); nothing is drawn.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	Material _spriteMaterial;

	public Material spriteMaterial
	{
		get
		{
			if (_spriteMaterial == null)
			{
				_spriteMaterial = new Material();
				_spriteMaterial.name = name;
			}
			return _spriteMaterial;
		}
		set { _spriteMaterial = value; }
	}
}
