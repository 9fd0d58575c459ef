/*
 * Counts down to an end time given to SetEndTime and shows minutes and seconds each frame. When
 * time runs out it raises TimerEndedEvent once and disables itself until SetEndTime is called
 * again.
 */
using System;
using UnityEngine;

public class UiTimer : MonoBehaviour
{
	public Action TimerEndedEvent;

	[SerializeField]
	private SpriteText timerText;
	
	private DateTime endTime;
	private bool HasTimerExpired { get { return (endTime <= DateTime.Now); } }
	private TimeSpan RemainingTime { get { return (HasTimerExpired) ? new TimeSpan() : endTime - DateTime.Now; } }

	public void SetEndTime(DateTime initEndTime)
	{
		endTime = initEndTime;
		enabled = true;
	}
	
	void Update()
	{
		UpdateTimer();
		
		if (HasTimerExpired)
		{
			if (TimerEndedEvent != null)
			{
				TimerEndedEvent();
			}
			enabled = false;
		}
	}
	
    protected virtual void UpdateTimer()
	{
		// Only the Minutes and Seconds parts are shown, so 1:05:03 remaining reads 05:03 and an
		// expired timer reads 00:00.
		timerText.Text = string.Format("{0:D2}:{1:D2}", RemainingTime.Minutes, RemainingTime.Seconds);
	}
	
	public void Display(bool display)
	{
		gameObject.SetActive(display);
	}
	
}
