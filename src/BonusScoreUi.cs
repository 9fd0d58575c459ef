/*
 * Shows the bonus countdown timer, icon, description and wiggle depending on whether
 * BonusScoreController reports an active bonus. OnEnable sets the starting look and subscribes to
 * the bonus-enabled action and the timer's end event. OnDisable unsubscribes both. The two
 * listeners switch the display when a bonus starts or when the timer runs out.
 */
using System;
using DallaVo;
using UnityEngine;

public class BonusScoreUi : MonoBehaviour 
{
	[SerializeField] UiTimer timer;
	[SerializeField] BonusScoreIcon icon;
	[SerializeField] Renderer descriptionRenderer;
	[SerializeField] RotationWiggle rotationWiggle;
	[SerializeField] bool hideDescriptionIfHasBonus;
	[SerializeField] bool displayTimerIfNoBonus;
	[SerializeField] bool allowWiggle;
	[SerializeField] bool hideIfNoBonus = true;
	
	void TimerEndedListener()
	{
		if(icon != null)
		{
			icon.SetOff();
		}
		
		// With displayTimerIfNoBonus set, the expired timer stays on screen.
		if(!displayTimerIfNoBonus)
		{
			timer.Display(false);
		}
		
		if(descriptionRenderer != null)
		{
			descriptionRenderer.enabled = true;
		}
		
		EnableWiggle(true);
	}
	
	void BonusEnabledListener()
	{
		timer.SetEndTime(BonusScoreController.BonusExpirationTime);
		timer.Display(true);
		
		if(icon != null)
		{
			icon.SetOn();
		}
		
		if(allowWiggle)
		{
			EnableWiggle(false);
		}
		
		if(hideDescriptionIfHasBonus && descriptionRenderer != null)
		{
			descriptionRenderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Every wiggle change passes through here, so nothing happens unless allowWiggle is set.
	/// </summary>
	void EnableWiggle(bool enable)
	{
		if(allowWiggle)
		{
			rotationWiggle.Enable(enable);
		}
	}
	
	
	void OnEnable()
	{
		BonusScoreController.bonusEnabled += BonusEnabledListener;
		
		if(BonusScoreController.HasRemainingBonusTime)
		{
			timer.SetEndTime(BonusScoreController.BonusExpirationTime);
			timer.Display(true);
			
			if(hideDescriptionIfHasBonus && descriptionRenderer != null)
			{
				descriptionRenderer.enabled = false;
			}
			
			EnableWiggle(false);
		}
		else
		{
			// With no bonus, the timer is pointed at the present moment and hidden.
			timer.SetEndTime(DateTime.Now);
			timer.Display(false);
		
			if(hideIfNoBonus)
			{
				// Deactivating here calls OnDisable straight away, which unsubscribes bonusEnabled,
				// and TimerEndedEvent is then not added below.
				this.gameObject.SetActive(false);
			}
			
			if(descriptionRenderer != null)
			{
				descriptionRenderer.enabled = true;
			}
			
			if(allowWiggle)
			{
				EnableWiggle(true);
			}
		}	
		
		if(gameObject.activeSelf)
		{
			timer.TimerEndedEvent += TimerEndedListener;
		}
	}
	
	void OnDisable()
	{	
		BonusScoreController.bonusEnabled -= BonusEnabledListener;
		timer.TimerEndedEvent -= TimerEndedListener;
	}
}
