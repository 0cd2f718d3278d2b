// Stand-in for EZ GUI's UIScrollList (the UI plug-in is not available here): keeps its items in order, selects one, and tells the
// item-snapped delegates which item a scroll ends on; nothing is laid out or drawn.
using System.Collections.Generic;
using UnityEngine;

public delegate void ItemSnappedDelegate(IUIListObject item);

public class UIScrollList : MonoBehaviour
{
	private List<IUIListObject> items = new List<IUIListObject>();
	private IUIListObject selectedItem;
	private float scrollPos;
	private EZAnimation scrolling;
	private ItemSnappedDelegate itemSnappedDelegates;

	public IUIListObject SelectedItem
	{
		get { return selectedItem; }
	}

	public IUIListObject CreateItem(GameObject prefab)
	{
		return CreateItem(prefab, items.Count);
	}

	public IUIListObject CreateItem(GameObject prefab, int index)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.parent = transform;
		IUIListObject item = (IUIListObject)go.GetComponent(typeof(IUIListObject));
		items.Insert(index, item);
		return item;
	}

	public void RemoveItem(IUIListObject item, bool doDestroy)
	{
		items.Remove(item);
		if (selectedItem == item)
		{
			selectedItem = null;
		}
		if (doDestroy)
		{
			Destroy(item.gameObject);
		}
	}

	// Items are not laid out here: there is nothing to redo.
	public void RepositionItems()
	{
	}

	public void ScrollListTo(float pos)
	{
		StopScrolling();
		scrollPos = pos;
	}

	// Scrolls over scrollTime (at once when it is 0) and then tells the item-snapped delegates.
	public void ScrollToItem(int index, float scrollTime)
	{
		StopScrolling();
		IUIListObject item = items[index];
		scrollPos = items.Count > 1 ? index / (float)(items.Count - 1) : 0f;
		if (scrollTime <= 0f)
		{
			Snapped(item);
			return;
		}
		scrolling = EZWait.Do(this, scrollTime, delegate(EZAnimation anim) {
			scrolling = null;
			Snapped(item);
		});
	}

	public void SetSelectedItem(int index)
	{
		selectedItem = items[index];
	}

	public void AddItemSnappedDelegate(ItemSnappedDelegate del)
	{
		itemSnappedDelegates += del;
	}

	public void RemoveItemSnappedDelegate(ItemSnappedDelegate del)
	{
		itemSnappedDelegates -= del;
	}

	private void StopScrolling()
	{
		if (scrolling != null)
		{
			scrolling.Stop();
			scrolling = null;
		}
	}

	private void Snapped(IUIListObject item)
	{
		if (itemSnappedDelegates != null)
		{
			itemSnappedDelegates(item);
		}
	}
}
