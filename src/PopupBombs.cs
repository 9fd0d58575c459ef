/*
 * Bomb popup with two modes, getBombs and receivedBombs. In getBombs mode, confirming dismisses
 * the popup at once and then calls ShowAdvertForBombReward. In receivedBombs mode the close button
 * is hidden, and both confirm and cancel go through ExitButtonLogic.
 */
using UnityEngine;

public class PopupBombs : BasePopupLayout 
{
	[SerializeField] SpriteText getBombsDescriptionText = null;
	[SerializeField] SpriteText receivedBombsDescriptionText = null;
	string receivedBombsFormat;

	public enum DisplayMode 
	{
		getBombs,
		receivedBombs
	}
	
	private DisplayMode CurrentDisplayMode
	{
		get { return (DisplayMode)currentDisplayModeIndex; }
	}

	public override void Display(bool display)
	{
		base.Display(display);
		
		// The text's first value is kept as the format string, and BombsReceived fills in {0}.
		if (receivedBombsFormat == null) receivedBombsFormat = receivedBombsDescriptionText.text;
		// The received count is refreshed on every call, including when hiding, because the cached
		// format is reused each time.
		receivedBombsDescriptionText.Text = string.Format(receivedBombsFormat, PowerupManager.Instance.BombsReceived);
	}

	public override void CancelPressed()
	{
		popupController.ExitButtonLogic();
	}
	
	public override void OnConfirm()
	{

		if(CurrentDisplayMode == DisplayMode.getBombs)
		{
			popupController.InstantlyDismiss();
			PowerupManager.Instance.ShowAdvertForBombReward();
		}

		if(CurrentDisplayMode == DisplayMode.receivedBombs)
		{
			popupController.ExitButtonLogic();
		}
	}

	protected override void SetupDisplayFromCurrentDisplayMode()
	{
		if(CurrentDisplayMode == DisplayMode.receivedBombs)
		{
			closeButtonObject.SetActive(false);
		}
	}
}
