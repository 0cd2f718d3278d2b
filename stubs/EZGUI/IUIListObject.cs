// Stand-in for EZ GUI's IUIListObject (the UI plug-in is not available here): an item of a UIScrollList.
using UnityEngine;

public interface IUIListObject
{
	GameObject gameObject { get; }
}
