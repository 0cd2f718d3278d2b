/*
 * Pairs a font name with a text asset map, from which Init builds the SpriteFont, and a material
 * that is loaded lazily from Resources.
 */
using UnityEngine;

[System.Serializable]
public class LanguageFont
{
	/// <summary>
	/// variables
	/// </summary>
	public      string      name;
	public      string      materialResourcePath;
	public      TextAsset   map;
	private     Material    _material;
	[HideInInspector]
	public SpriteFont       font;
	
	/// <summary>
	/// Constructors
	/// </summary>
	public LanguageFont() {}
	public LanguageFont(string pName, Material pMaterial, TextAsset pMap)
	{
		name        = pName;
		_material   = pMaterial;
		map         = pMap;
	}
	
	/// <summary>
	/// Methods
	/// </summary>
	public void Init()
	{
		font = new SpriteFont(map);
	}

	public Material GetMaterial()
	{
		// Loads on first use and again after UnloadMaterial clears the field; a material passed to
		// the constructor is returned without reading materialResourcePath.
		if(_material == null)
		{
			_material = Resources.Load(materialResourcePath) as Material;
		}
		return _material;
	}

	public void UnloadMaterial()
	{
		if(_material != null)
		{
			Resources.UnloadAsset(_material);
			_material = null;
		}
	}
}
