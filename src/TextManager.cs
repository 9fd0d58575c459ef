/*
 * Runs a single message text that pulses in and out, and counts up the coin total on the game-over
 * screen. Instance creates a new GameObject with the component when none exists yet, and Awake
 * removes later duplicates. ShowText starts or stops the pulse, which Update drives through
 * FadeText. CalculateGameOver fills the result labels. AddCreditsFromMission then raises the coin
 * target, and the AddCash coroutine counts up to it and reports to Controller_GameOver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextManager : MonoBehaviour
{
	private static volatile TextManager _instance;
	private static object _lock = new object();
	
	public static TextManager Instance
	{
		get 
		{
			if (_instance == null) 
			{
				lock (_lock) 
				{
					var go = new GameObject();
					go.AddComponent<TextManager>();
					
					_instance = go.GetComponent<TextManager>();
					go.name = _instance.GetType().ToString();
					
				}
			}
			
			return _instance;
		}
	}
	
	void Awake()
	{
		// A second copy destroys its own GameObject so only the first instance stays.
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		
		if (_instance == null)
		{
			_instance = GetComponent<TextManager>();
		}
		
		MyAwake();
	}
	
	[SerializeField]
	SpriteText GOscore;
	[SerializeField]
	SpriteText GOdamage;
	[SerializeField]
	SpriteText GOcash;
	[SerializeField]
	SpriteText GO_currency;
	
	[SerializeField]
	SpriteText text;
	
	[SerializeField]
	AudioSource AS_coinLoop;
	[SerializeField]
	AudioSource AS_coinEnd;
	
	private enum FadeDirection
	{
		In,
		Out
	}
	
	private FadeDirection fadeDir;
	
	protected enum State
	{
		Show,
		Hide
	}
	
	State state = State.Hide;
	
	/// <summary>
	/// Kept on a 0 to 255 scale and divided by 255 when applied.
	/// </summary>
	private float alpha;
	
	/// <summary>
	/// startingCash is the currency held before this round's cash and currentCash is the count
	/// shown. targetCash is where counting stops, and cashDifference is the gap used to size each
	/// step.
	/// </summary>
	int startingCash;
	int currentCash;
	int targetCash;
	int cashDifference;

	private void MyAwake()
	{
	}
	
	private void OnEnable()
	{
		text.Color = new Color(1, 1, 1, 0);	
	}
	
	/// <summary>
	/// While shown, the text keeps pulsing; once hidden, an unfinished pulse plays out and stops
	/// when alpha falls to zero.
	/// </summary>
	private void Update()
	{
		switch (state)
		{
			case State.Show:
					
				FadeText();	
				
				break;
			case State.Hide:
				
				if (alpha > 0)
				{
					FadeText();
				}
				
				break;
		}
	}
	
	void FadeText()
	{
		switch (fadeDir)
		{
			case FadeDirection.In:
				
				// At 4 per frame a full fade from 0 to 255 takes 64 frames, so its speed follows
				// the frame rate.
				alpha += 4f;
				
				if (alpha >= 255)
				{
					fadeDir = FadeDirection.Out;
				}
				
				break;
			case FadeDirection.Out:
				
				alpha -= 4f;
				
				// In the Hide state an outward fade does not turn back in, which ends the pulse.
				if (alpha <= 0 && state != State.Hide)
				{
					fadeDir = FadeDirection.In;	
				}
				
				break;
		}
		
		text.Color = new Color(1,1,1,alpha / 255f);
	}
	
	public void ShowText(bool show, bool dismiss, string message)
	{
		if (show)
		{
			// A new message is only taken while the text is fully faded, so a pulse in progress is
			// not cut off.
			if (alpha <= 0)
			{
				state = State.Show;
				fadeDir = FadeDirection.In;
				
				text.Text = message;
			}
		}
		else
		{
			// Dismiss clears the text and its alpha at once; without it the text just fades out.
			if (dismiss)
			{
				alpha = 0;
				text.Text = string.Empty;
				
				text.Color = new Color(1,1,1,alpha);
			}
			
			state = State.Hide;
		}
	}
	
	public void CalculateGameOver(int score, int damage, int cash)
	{ 
		// Relies on the round's cash already being in the stored currency, so the label can count
		// from the old total up to the new one.
		startingCash = DallaVo.CurrencyManager.GetCurrency() - cash;
		
		GO_currency.Text = DallaVo.CurrencyManager.GetCurrency().ToString("N0");
		
		// Counting starts at the round's cash, and mission credits add to the target from here.
		currentCash = targetCash = cash;
		
		ShowText(false, true, string.Empty);
		GOscore.Text = score.ToString("N0");
		GOdamage.Text = "$" + damage.ToString("N0");
		GOcash.Text = cash.ToString("N0");
	}
	
	public void AddCreditsFromMission(int currency)
	{ 
		targetCash += currency;
		
		cashDifference = targetCash - currentCash;
		
		AS_coinLoop.Play();
		
		// Starts the count with no delay; each later step runs about 0.01 seconds after the last.
		StartCoroutine(AddCash(0));
	}
	
	IEnumerator AddCash (float waitTime)
    {
		yield return new WaitForSeconds(waitTime);
		
		if (currentCash < targetCash)
		{
			// About half a second to cover the gap: with a gap of 1000 at 60 fps, each step adds
			// 33, and never less than 1.
			currentCash += Mathf.Max(1, (int) (cashDifference * 2f * Time.deltaTime));
		}
		
		if (currentCash >= targetCash)
		{ 
			currentCash = targetCash;
			
			GOcash.Text = currentCash.ToString("N0");
			GO_currency.Text = (startingCash + currentCash).ToString("N0");
			
			AS_coinLoop.Stop();
			AS_coinEnd.Play();
		
			// Called once the displayed total has reached the target.
			Controller_GameOver.Instance.CreditsRung();
		}
		else
		{ 
			GOcash.Text = currentCash.ToString("N0");
			GO_currency.Text = (startingCash + currentCash).ToString("N0");
		
			StartCoroutine(AddCash (0.01f));
		}
	}
}
