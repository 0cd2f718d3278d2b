// Stand-in for EZ GUI's UIListItemContainer (the UI plug-in is not available here): the root of a UIScrollList item.
using UnityEngine;

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
}
