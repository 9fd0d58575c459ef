// Stand-in for the EZ GUI UI asset: buttons, toggle buttons and the scroll list keep their state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : SpriteRoot
{
	public enum CONTROL_STATE { NORMAL, PRESSED }

	public CONTROL_STATE controlState;	// the host sets PRESSED while a finger holds the button
	public MonoBehaviour scriptWithMethodToInvoke;	// set in the prefab: the script and the method that a tap calls
	public string methodToInvoke = "";
}

public class UIActionBtn : UIButton { }

public class UIBtnChangePanel : UIButton { }

// A button with named states (names set by the host) and the index of the current one.
public class UIStateToggleBtn : SpriteRoot
{
	public string[] states = new string[0];
	int stateNum;

	public int StateNum { get { return stateNum; } }
	public string StateName { get { return stateNum < states.Length ? states[stateNum] : null; } }

	public int GetStateIndex(string stateName) { return System.Array.IndexOf(states, stateName); }

	public void SetToggleState(int s)
	{
		if (s >= 0 && s < states.Length)
			stateNum = s;
	}

	public void SetToggleState(string stateName) { SetToggleState(GetStateIndex(stateName)); }
}

// Keeps its items as copies of the given prefabs, parented under the list, and the snapped one.
public class UIScrollList : MonoBehaviour
{
	public class ListItem
	{
		public int Index;
		public GameObject gameObject;
	}

	List<ListItem> items;	// made on first use, so a copied list never shares it
	int snapped;

	public int Count { get { return items == null ? 0 : items.Count; } }
	public ListItem SnappedItem { get { return Count == 0 ? null : items[snapped]; } }

	public void AddItem(GameObject prefab)
	{
		if (items == null)
			items = new List<ListItem>();
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.parent = transform;
		items.Add(new ListItem { Index = items.Count, gameObject = go });
	}

	// Items not destroyed are taken out of the list, hidden and unparented.
	public void ClearList(bool destroy)
	{
		if (items == null)
			return;
		foreach (ListItem item in items)
		{
			if (destroy)
				Destroy(item.gameObject);
			else
			{
				item.gameObject.SetActive(false);
				item.gameObject.transform.parent = null;
			}
		}
		items.Clear();
		snapped = 0;
	}

	// Snaps at once, whatever the scroll time.
	public void ScrollToItem(int index, float scrollTime)
	{
		if (Count > 0)
			snapped = System.Math.Max(0, System.Math.Min(index, Count - 1));
	}

	public void RepositionItems()
	{
		for (int i = 0; i < Count; i++)
			items[i].Index = i;
	}
}
