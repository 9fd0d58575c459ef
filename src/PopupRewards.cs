/*
 * Drives the multiplier bonus video popup in its get, extend and received modes. Confirming in get
 * or extend closes the popup and plays a rewarded video whose success enables the bonus;
 * cancelling exits. Each path signals PopupManager that the bonus sequence has finished.
 */
using DallaVo.Adverts;
using UnityEngine;

public class PopupRewards : BasePopupLayout
{
    public enum DisplayMode { getBonus, extendBonus, receivedBonus };

    #region properties
    private DisplayMode CurrentDisplayMode { get { return (DisplayMode)currentDisplayModeIndex; } }
    #endregion

    #region methods
    public override void CancelPressed()
    {
        // Only the offer modes signal completion here; cancelling the received mode just exits.
        if (CurrentDisplayMode == DisplayMode.getBonus || CurrentDisplayMode == DisplayMode.extendBonus)
        {
            // we want to let the sequencer know this sequence is completed
            PopupManager.Instance.HasCompletedBonusPopupNarrative();
        }

        popupController.ExitButtonLogic();
    }

    public override void OnConfirm()
    {
        // In received mode the popup exits first and then signals completion.
        if (CurrentDisplayMode == DisplayMode.receivedBonus)
        {
            popupController.ExitButtonLogic();
            PopupManager.Instance.HasCompletedBonusPopupNarrative();
        }

        if (CurrentDisplayMode == DisplayMode.getBonus || CurrentDisplayMode == DisplayMode.extendBonus)
        {
            popupController.InstantlyDismiss();

            // EnableBonus runs when the video succeeds, which fires the bonus event PopupManager
            // listens to and opens the received-bonus popup; the second callback signals
            // completion.
            ADManager.Instance.ShowAd(AdType.VideoReward, BonusScoreController.EnableBonus, PopupManager.Instance.HasCompletedBonusPopupNarrative);
        }
    }

    protected override void SetupDisplayFromCurrentDisplayMode()
    {
        if (CurrentDisplayMode == DisplayMode.receivedBonus)
        {
            closeButtonObject.SetActive(false);
        }
    }
    #endregion
}
