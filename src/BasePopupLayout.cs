/*
 * Base for popups that show one of several child objects chosen by a mode index. Subclasses
 * implement confirm and cancel, and SetDisplay calls SetupDisplayFromCurrentDisplayMode after
 * switching visibility so they can react to the new mode.
 */
using UnityEngine;

public abstract class BasePopupLayout : MonoBehaviour 
{
	[SerializeField] protected PopupController popupController = null;
	[SerializeField] protected GameObject[] displayModeElements;
	
	[SerializeField] protected GameObject closeButtonObject = null;
	
	protected int currentDisplayModeIndex;
	
	public abstract void CancelPressed();
	public abstract void OnConfirm();
	
	public virtual void Display(bool display)
	{
		gameObject.SetActive(display);
	}			
	
	public void SetDisplay (int displayMode)
	{
		currentDisplayModeIndex = displayMode;
		for (int i=0; i<displayModeElements.Length; i++)
		{
			displayModeElements[i].SetActive(i == currentDisplayModeIndex);
		}
		
		SetupDisplayFromCurrentDisplayMode();
	}
	
	protected virtual void SetupDisplayFromCurrentDisplayMode(){}
}
