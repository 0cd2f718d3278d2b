// Stand-in for EZ GUI's UIManager (the UI plug-in is not available here): holds the default font material.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public Material defaultFontMaterial;
}
