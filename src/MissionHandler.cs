/*
 * Shows one mission slot, the one at zeroIndex, in a panel taken from the parent object, filling
 * the title, description and icon from MissionSystem. At game over, GameOverLogic slides the text
 * of a completed mission left and fades in a collect button. Collect fades that button out and
 * then fades in the next and share buttons, all through the one shared alpha field. Next dismisses
 * the panel, pays the coins, advances the mission, refills the text and brings the panel back. The
 * sharing handlers pay a one-time bonus of 1000 from static social-event callbacks.
 */
using UnityEngine;
using System.Collections;

public class MissionHandler : MonoBehaviour {
	/// <summary>
	/// When false, each re-enable after Start also resizes the background sprite to 450 by 90.5.
	/// </summary>
	[SerializeField] private bool		isGameOver = false;
	[SerializeField] private UIActionBtn	btn_collect = null;
	[SerializeField] private UIActionBtn	btn_next = null;
	[SerializeField] private UIActionBtn	btn_fb = null;
	[SerializeField] private UIActionBtn	btn_twitter = null;
	[SerializeField] private PackedSprite	icon = null;
	[SerializeField] private SpriteText	title = null;
	[SerializeField] private SpriteText	description = null;
	[SerializeField] private SpriteText	txt_collect = null;
	[SerializeField] private SpriteText	txt_collectValue = null;
	[SerializeField] private SpriteText	txt_next = null;
	/// <summary>
	/// Slot index passed to every MissionSystem call; GameOverLogic uses it to stagger slots 1 and
	/// 2 after slot 0.
	/// </summary>
	[SerializeField] private int		zeroIndex = 0;

	[SerializeField] private AudioClip[] brakeClips;

	UIPanel				panel = null;
	PackedSprite		ps_background = null;

	Vector3				titleStartPos = Vector3.zero;
	Vector3				descriptionStartPos = Vector3.zero;

	/// <summary>
	/// Shared by AnimateCollect and AnimateNext: the collect fade-out takes it down to 0, and
	/// AnimateNext raises it again from there for the next and share buttons.
	/// </summary>
	private float			alpha = 0.0f;
	/// <summary>
	/// Grows by 0.8 s for each earlier slot that is complete, so collect buttons appear one after
	/// another; e.g. slot 2 with slots 0 and 1 complete waits 1.6 s.
	/// </summary>
	private float			collectWaitTime = 0.0f;
	/// <summary>
	/// Unity runs OnEnable before Start on the first enable, so this flag leaves the first fill to
	/// Start, where panel and ps_background get assigned.
	/// </summary>
	private bool			started = false;
	private bool			collected = false;

	private string fbDialogURL = string.Empty;
	private bool postedFB = false;

	private bool postedTwitter = false;

	private AudioSource AS_Screech;
	
	public int MissionIndex 
	{
		get { return this.zeroIndex; } 
	}
	
	// Initialization
	void Start () 
	{
		this.started	= true;
		// Both lookups use the parent, so this component must sit under an object carrying UIPanel
		// and PackedSprite.
		this.panel		= transform.parent.GetComponent<UIPanel>();
		this.ps_background = transform.parent.GetComponent<PackedSprite>();
		AS_Screech = GetComponent<AudioSource>();
		PopulateObjects();
	}
	
	// Initialization
	void OnEnable () 
	{
		if(started)
		{
			PopulateObjects();
			if(!isGameOver)
			{
				ps_background.SetSize(450.0f, 90.5f);
			}
		}
		// Every enable hides the action widgets with zero alpha; the button handlers check alpha,
		// so the widgets do nothing until a fade brings them in.
		btn_collect.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
		txt_collect.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
		txt_collectValue.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
		btn_next.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
		btn_fb.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
		btn_twitter.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
		txt_next.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
	}

	/// <summary>
	/// Keeps the URL from the dialog so facebookDialogCompleted can check it for "post_id".
	/// </summary>
	void facebookDialogURL(string URL)
	{
		fbDialogURL = URL;
	}

	/// <summary>
	/// Pays only for a complete mission whose dialog URL holds "post_id", and only once thanks to
	/// postedFB; clearing the URL stops a later completion without a new URL from passing the
	/// check.
	/// </summary>
	void facebookDialogCompleted()
	{
		if(MissionSystem.GetMissionComplete(zeroIndex)
			&& fbDialogURL.Contains("post_id"))
		{
			fbDialogURL = string.Empty;
			if(!postedFB)
			{
				postedFB = true;
				DallaVo.CurrencyManager.AddCurrency(1000);
				TextManager.Instance.AddCreditsFromMission(1000);
			}
		}
	}
	

	/// <summary>
	/// Unsubscribes itself only when it pays; if the mission is not complete, it stays subscribed.
	/// </summary>
	void twitterPost(object requestObj)
	{
		if(MissionSystem.GetMissionComplete(zeroIndex))
		{
			if(!postedTwitter)
			{
				Prime31.TwitterManager.requestDidFinishEvent -= twitterPost;
				PopupManager.Instance.Dismiss();
				postedTwitter = true;

				DallaVo.CurrencyManager.AddCurrency(1000);
				TextManager.Instance.AddCreditsFromMission(1000);
			}
		}
	}

	// UI Methods
	public void Collect()
	{
		if(btn_collect.color.a > 1.0f)
		{
			title.Text = "SHARE TO GET +1000 COINS";

			// Only the credits display is updated here; PanelTransitions adds the mission coins to
			// the currency itself.
			TextManager.Instance.AddCreditsFromMission(MissionSystem.GetMissionCoins(zeroIndex));
			collected = true;
			UIController_Game.Instance.AS_Forward.Play();
			StartCoroutine(AnimateCollect(0.0f, false));
			StartCoroutine(AnimateTitleText(0.0f, icon.transform.position.x));
			StartCoroutine(AnimateDescriptionText(0.0f, icon.transform.position.x));

			// Each animation coroutine yields before its first move, so these are still the
			// game-over positions, which PanelTransitions later restores.
			titleStartPos = title.transform.localPosition;
			descriptionStartPos = description.transform.localPosition;
		}
	}
	public void Next()
	{
		// The alpha gate opens only when AnimateNext has brought the buttons to 1.0.
		if(btn_next.color.a >= 1.0f)
		{
			UIController_Game.Instance.AS_Forward.Play();
			StartCoroutine(PanelTransitions());
		}
	}

	public void Facebook()
	{
		if(btn_fb.color.a >= 1.0f)
		{
			UIController_Game.Instance.AS_Forward.Play();
			if(!postedFB)
			{
				SocialNetworkingManager.Instance.PostingMissionIndex = zeroIndex;
				// The payment happens in facebookDialogCompleted, which needs both the URL event
				// and the completion event.
				Prime31.FacebookManager.dialogCompletedWithUrlEvent += facebookDialogURL;
				Prime31.FacebookManager.dialogCompletedEvent += facebookDialogCompleted;
				SocialNetworkingManager.Instance.Post(SocialNetworkingManager.SocialType.Facebook, 
					SocialNetworkingManager.PostType.Mission);
			}
		}
	}

	public void Twitter()
	{
		if(btn_twitter.color.a >= 1.0f)
		{
			UIController_Game.Instance.AS_Forward.Play();
			if(!postedTwitter)
			{
				SocialNetworkingManager.Instance.PostingMissionIndex = zeroIndex;

				// twitterPost removes this subscription once it pays.
				Prime31.TwitterManager.requestDidFinishEvent += twitterPost;
				PopupManager.Instance.CreatePopup(PopupManager.PopupType.Twitter, false, false);
			}
		}
	}

	// Misc methods
	private void PopulateObjects()
	{
		if(title == null)
		{
			return;
		}

		title.Text = MissionSystem.GetMissionName(zeroIndex).ToUpper();
		// Shifts the title left by half its width, which centers it on the local origin.
		title.transform.localPosition = Vector3.left * (title.GetWidth(title.Text) / 2.0f);
		description.transform.localPosition = Vector3.zero;
		description.Text = MissionSystem.GetMissionDescription(zeroIndex).ToUpper();
		// Shows progress only for goals above 1 that are not of type "TIMED"; e.g. progress 3 with
		// goal 10 adds " (3/10)".
		if(MissionSystem.GetMissionParam1(zeroIndex) > 1.0f && MissionSystem.GetMissionType(zeroIndex) != "TIMED")
		{
			string missionProgress = " (" 
				+ MissionSystem.GetMissionProgress(zeroIndex) + "/" 
				+ MissionSystem.GetMissionParam1(zeroIndex) + ")";
			// Moves the progress onto a new line only when it would overflow but the text alone
			// fits; text that already overflows gets the progress on the same line.
			if(description.GetWidth(description.Text + missionProgress) > description.maxWidth
				&& description.GetWidth(description.Text) < description.maxWidth)
			{
				description.Text += "\n" + missionProgress;
			}
			else
			{
				description.Text += missionProgress;
			}
		}
		icon.PlayAnim(MissionSystem.GetMissionImageID(zeroIndex).ToString());
		icon.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
	}
	
	/// <summary>
	/// Does nothing for an incomplete mission, so its collect widgets stay invisible.
	/// </summary>
	public void GameOverLogic()
	{
		if(MissionSystem.GetMissionComplete(zeroIndex))
		{
			txt_collectValue.Text = "COLLECT " + MissionSystem.GetMissionCoins(zeroIndex).ToString("N0");

			if(zeroIndex == 1 && MissionSystem.GetMissionComplete(0))
			{
				collectWaitTime += 0.8f;
			}

			if(zeroIndex == 2)
			{
				if(MissionSystem.GetMissionComplete(0))
				{
					collectWaitTime += 0.8f;
				}
				if(MissionSystem.GetMissionComplete(1))
				{
					collectWaitTime += 0.8f;
				}
			}

			title.Text = "MISSION COMPLETE";
 
			// Slides the text to the right edge of the icon; Collect later slides it further, to
			// the icon's own x.
			StartCoroutine(AnimateTitleText(0.0f, icon.transform.position.x + icon.width));
			StartCoroutine(AnimateDescriptionText(0.0f, icon.transform.position.x + icon.width));
			StartCoroutine(AnimateCollect(collectWaitTime, true));
		}
	}

	/// <summary>
	/// Moves the title left by 300 units per second of frame time, restarting itself every 0.01 s,
	/// and snaps to xTarget + 8 once within 1 unit; a title already left of the target snaps right
	/// away.
	/// </summary>
	IEnumerator AnimateTitleText(float waitTime, float xTarget)
	{
		yield return new WaitForSeconds(waitTime);
		title.transform.Translate(Vector3.left * 300 * Time.deltaTime, Space.World);
		if(title.transform.position.x - (xTarget + 8.0f) > 1)
		{
			StartCoroutine(AnimateTitleText(0.01f, xTarget));
		}
		else
		{
			title.transform.position = new Vector3(xTarget + 8.0f, title.transform.position.y, title.transform.position.z);
		}
	}
	IEnumerator AnimateDescriptionText(float waitTime, float xTarget)
	{
		yield return new WaitForSeconds(waitTime);
		description.transform.Translate(Vector3.left * 300 * Time.deltaTime, Space.World);
		// Position is the center, so half the width, capped at maxWidth, is subtracted to bring
		// the left edge to xTarget + 12.
		if(description.transform.position.x - Mathf.Min(description.GetWidth(description.Text), 
			description.maxWidth) / 2.0f - (xTarget + 12.0f) > 1)
		{
			StartCoroutine(AnimateDescriptionText(0.01f, xTarget));
		}
		else
		{
			description.transform.position 
				= new Vector3(Mathf.Min(description.GetWidth(description.Text), 
					description.maxWidth) / 2.0f + (xTarget + 12.0f), 
					description.transform.position.y, description.transform.position.z);
		}
	}
	/// <summary>
	/// Fade-in adds 0.05 every 0.02 s until alpha reaches 1, about 20 steps; after Collect, the
	/// fade-out removes 0.05 every 0.01 s, dimming the icon as well, then swaps the collect button
	/// for the next button.
	/// </summary>
	IEnumerator AnimateCollect(float waitTime, bool fadeIn)
	{
		if(btn_next.gameObject.active)
		{
			btn_next.gameObject.active = false;
		}

		yield return new WaitForSeconds(waitTime);
		if(fadeIn)
		{
			if(alpha < 1.0f)
			{
				alpha += 0.05f;
			}
		}
		else
		{
			if(alpha > 0.0f)
			{
				alpha -= 0.05f;
				icon.SetColor(new Color(1.0f, 1.0f, 1.0f, alpha));
			}
		}
		btn_collect.SetColor(new Color(1.0f, 1.0f, 1.0f, alpha));
		txt_collect.SetColor(new Color(1.0f, 1.0f, 1.0f, alpha));
		txt_collectValue.SetColor(new Color(1.0f, 1.0f, 1.0f, alpha));
		// The branch depends on collected, not on fadeIn: a fade-in step already running when
		// Collect fires turns into the fade-out.
		if(collected)
		{
			if(alpha > 0.0f)
			{
				StartCoroutine(AnimateCollect(0.01f, false));
			}
			else
			{
				btn_next.gameObject.active = true;
				btn_collect.gameObject.active = false;
				StartCoroutine(AnimateNext(0.0f));
			}
		}
		else
		{
			if(alpha < 1.0f)
			{
				StartCoroutine(AnimateCollect(0.02f, true));
			}
		}
	}
	/// <summary>
	/// Continues from the alpha the fade-out left, adding 0.05 every 0.02 s until 1.0, which opens
	/// the button gates.
	/// </summary>
	IEnumerator AnimateNext(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		if(alpha < 1.0f)
		{
			alpha += 0.05f;
			btn_next.SetColor(new Color(1.0f, 1.0f, 1.0f, alpha));
			btn_fb.SetColor(new Color(1.0f, 1.0f, 1.0f, alpha));
			btn_twitter.SetColor(new Color(1.0f, 1.0f, 1.0f, alpha));
			txt_next.SetColor(new Color(1.0f, 1.0f, 1.0f, alpha));
			StartCoroutine(AnimateNext(0.02f));
		}
	}
	
	IEnumerator PanelTransitions()
	{
		// 0.99 drops the buttons below the >= 1.0 gate, so they ignore taps during the 0.5 s
		// dismiss.
		btn_next.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.99f));
		btn_fb.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.99f));
		btn_twitter.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.99f));
		panel.Dismiss();
		
		yield return new WaitForSeconds(0.5f);
		btn_next.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
		btn_fb.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
		btn_twitter.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
		txt_next.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
		title.transform.localPosition = titleStartPos;
		description.transform.localPosition = descriptionStartPos;
		// The mission advances only after the 0.5 s dismiss, so the panel refills off screen; the
		// reward added is that of the completed mission, paid before advancing.
		DallaVo.CurrencyManager.AddCurrency(MissionSystem.GetMissionCoins(zeroIndex));
		MissionSystem.AdvanceMission(zeroIndex);
		PopulateObjects();
		panel.BringIn();

		if(AS_Screech != null)
		{
			// Random.Range with integers excludes the upper bound, so any clip can be picked.
			AS_Screech.clip = brakeClips[Random.Range(0, brakeClips.Length)];
			AS_Screech.Play();
		}
	}
}
