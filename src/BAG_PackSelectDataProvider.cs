/*
 * Inspector-editable pack definitions: PackData groups a pack's text file, prefabs, unlock
 * messages, grocery atlases and shift-select colours, and BAG_PackSelectDataProvider holds an
 * array of them plus a separate frenzy pack entry.
 */
using System;
using UnityEngine;

#region Packs...
// =====================================================================================================================

[Serializable]
public class PackData
{
	// Basic data
	public string name;
	public HVBuildType maxBuildType;
	public bool autoAddLevelsToBuildSettings;
	public TextAsset packTextFile;
	
	// Prefabs
	public GameObject packArtPrefab;
	public GameObject packIconPrefab;
	public GameObject packTypePrefab;
	
	// Unlock requirements
	public string unlockMessage;
	public GameObject[] rowUnlockIconPrefabs;
	/// <summary>
	/// Kept as a separate array from rowUnlockIconPrefabs; nothing here ties their lengths
	/// together.
	/// </summary>
	public string[] rowUnlockMessages;
	
	// Texture atlases
	public GameObject[] rowGroceryPrefabs;
	
	// Shift select stage colors
	public GameObject shiftSelectStagePrefab;
	public Color[] shiftSelectStageColors;
	/// <summary>
	/// The default is an RGB of 0, 0.55 and 0.79, and the three-argument Color constructor sets
	/// alpha to 1.
	/// </summary>
	public Color shiftSelectStageColor = new Color(0f, 0.55f, 0.79f);
}


// =====================================================================================================================
#endregion



#region Replace the entire pack select stuff!
// =====================================================================================================================
public class BAG_PackSelectDataProvider : MonoBehaviour
{
	public PackData[] shiftPacks;
	public PackData frenzyPack;
}
// =====================================================================================================================
#endregion
