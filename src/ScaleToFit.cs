/*
 * Empty component that declares no fields or methods, so adding it changes nothing.
 */
using UnityEngine;

public class ScaleToFit : MonoBehaviour
{	
}
