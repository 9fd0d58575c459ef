/*
 * Shows a banner for completed missions that slides down from above the UI camera's view, holds
 * for stayInTime and then slides back up. BringIn starts a banner when idle or queues the index
 * when busy, and each mission index is shown at most once. Update moves the banner using active,
 * direction and waitTime; when a banner leaves the view, it pulls the next queued index. Dismiss
 * sends the current banner out at a higher speed and stops all later BringIn calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionPopup : MonoBehaviour
{
    [SerializeField] private PackedSprite icon = null;
    [SerializeField] private SpriteText title = null;
    [SerializeField] private SpriteText award = null;

    [SerializeField] private float stayInTime = 2.0f;
    /// <summary>
    /// Units added per frame, since Update moves by speed without using frame time.
    /// </summary>
    [SerializeField] private float speed = 1.0f;

	/// <summary>
	/// shownMissions makes each mission index show at most once for this component's lifetime.
	/// </summary>
	private List<int> queuedMissions = new List<int>();
	private List<int> shownMissions = new List<int>();

	private int activeMission = -1;

    private Transform cachedTrans = null;
	
    private float popupHeight = 0.0f;
    private bool active = false;
    private bool dismissed = false;
    private float waitTime = 0.0f;
    private Direction direction = Direction.In;

    private enum Direction { In, Out };

    void Awake()
    {
        cachedTrans = transform;
        // The banner drops by its own height, from orthographicSize down to orthographicSize minus
        // this value.
        popupHeight = GetComponent<PackedSprite>().height;
    }
    
    void Start()
    {
        // Parks the banner at twice orthographicSize, above the view.
        transform.localPosition = Vector3.up * UIController_Game.Instance.UICamera.orthographicSize * 2.0f;
    }

    /// <summary>
    /// Makes BringIn ignore every later request and starts the exit at once, with speed doubled.
    /// </summary>
    public void Dismiss()
    {
        dismissed = true;

        if (dismissed)
        {
            waitTime = 0.0f;
            direction = Direction.Out;
            speed *= 2.0f;
        }
    }

    /// <summary>
    /// While a banner is showing, the index is queued unless it is the current mission or already
    /// queued; indexes already shown are filtered out only when they leave the queue.
    /// </summary>
    public void BringIn(int missionIndex)
    {
        if (!dismissed)
        {
            if (!active)
            {
				bool alreadyShown = false;
				for(int c = 0; c < this.shownMissions.Count; c++)
				{
					if(this.shownMissions[c] == missionIndex)
					{
						alreadyShown = true;
						break;
					}
				}
                if(!alreadyShown)
				{
					active = true;
					activeMission = missionIndex;
					this.shownMissions.Add(missionIndex);
					PopulateObjects();
				}
            }
            else
            {
				bool queueMission = true;
				if(activeMission == missionIndex)
				{
					queueMission = false;
				}
				else
				{
					for(int c = 0; c < queuedMissions.Count; c++)
					{
						if(queuedMissions[c] == missionIndex)
						{
							queueMission = false;
							break;
						}
					}
				}
                
				if(queueMission)
				{
					queuedMissions.Add(missionIndex);
				}
            }
        }
    }

    private void PopulateObjects()
    {
        title.Text = MissionSystem.GetMissionName(activeMission).ToUpper();
        award.Text = "+" + MissionSystem.GetMissionCoins(activeMission).ToString("N0") + " CREDITS";
        icon.PlayAnim(MissionSystem.GetMissionImageID(activeMission).ToString());

        // Starts at the top of the view, from where Update slides the banner down.
        transform.localPosition = Vector3.up * UIController_Game.Instance.UICamera.orthographicSize;
    }

    void Update()
    {
        if (active)
        {
			if(waitTime > 0.0f)
			{
				waitTime -= Time.deltaTime;
				return;
			}
			switch (direction)
			{
			case Direction.In:
				cachedTrans.localPosition += Vector3.down * speed;
				// e.g. orthographicSize 5 and popupHeight 1: the banner stops once y drops below
				// 4, then waits stayInTime.
				if (cachedTrans.localPosition.y < UIController_Game.Instance.UICamera.orthographicSize - popupHeight)
				{
					direction = Direction.Out;
					waitTime = stayInTime;
				}
				break;
			case Direction.Out:
				cachedTrans.localPosition += Vector3.up * speed;
				if (cachedTrans.localPosition.y > UIController_Game.Instance.UICamera.orthographicSize)
				{
					direction = Direction.In;
					active = false;
					// Parks the banner above the view again, so the next BringIn starts from the
					// top.
					transform.localPosition = Vector3.up * UIController_Game.Instance.UICamera.orthographicSize * 2.0f;
					// Queued missions are taken in order until one shows; BringIn skips one that
					// has already been shown.
					for (int c = 0; c < queuedMissions.Count; c++)
					{
						BringIn(queuedMissions[c]);
						queuedMissions.RemoveAt(c);
						if (active) break;
						c--;
					}
				}
				break;
			}
        }
    }
}
