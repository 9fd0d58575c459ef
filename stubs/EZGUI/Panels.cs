// Stand-in for the EZ GUI UI asset: panels shown or hidden, the panel manager's current panel, the UI manager's input settings.
using UnityEngine;

public class UIPanelBase : MonoBehaviour
{
	public bool deactivateOnDismiss = true;	// clear it for a panel that only leaves the view
	bool dismissed;

	public bool IsShown { get { return !dismissed && gameObject.activeInHierarchy; } }

	public void BringIn()
	{
		dismissed = false;
		gameObject.SetActive(true);
	}

	public void Dismiss()
	{
		dismissed = true;
		if (deactivateOnDismiss)
			gameObject.SetActive(false);
	}
}

public class UIPanel : UIPanelBase { }

// Shows one panel at a time: bringing one in dismisses the current one.
public class UIPanelManager : MonoBehaviour
{
	public enum MENU_DIRECTION { NONE, LEFT, RIGHT }

	UIPanelBase current;
	public bool dismissPanelsAtStart;	// set by a scene whose panels wait off screen: its child panels are put away once it runs

	public UIPanelBase CurrentPanel { get { return current; } }

	// On its first update, after every object of the scene has started.
	void Update()
	{
		if (!dismissPanelsAtStart)
			return;
		dismissPanelsAtStart = false;
		foreach (Transform t in transform)
			if (t.GetComponent<UIPanelBase>() != null)
				t.GetComponent<UIPanelBase>().Dismiss();
	}

	public void BringIn(UIPanelBase panel, MENU_DIRECTION direction)
	{
		if (current != null && current != panel)
			current.Dismiss();
		current = panel;
		if (panel != null)
			panel.BringIn();
	}

	// Finds the panel by object name among this manager's children.
	public void BringIn(string panelName, MENU_DIRECTION direction)
	{
		foreach (UIPanelBase p in GetComponentsInChildren<UIPanelBase>(true))
			if (p.name == panelName)
			{
				BringIn(p, direction);
				return;
			}
	}

	public void BringInImmediate(UIPanelBase panel) { BringIn(panel, MENU_DIRECTION.NONE); }

	public void Dismiss(MENU_DIRECTION direction)
	{
		if (current != null)
			current.Dismiss();
		current = null;
	}

	public void DismissImmediate() { Dismiss(MENU_DIRECTION.NONE); }
}

public class UIManager : MonoBehaviour
{
	public bool blockInput;
	public float dragThreshold = 8f;	// screen pixels a touch moves before it counts as a drag
}
