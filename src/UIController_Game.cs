/*
 * Runs the in-game UI layer as a singleton and exposes serialized HUD elements to other code. It
 * toggles groups of them by DisplayType and shows a mission popup when MissionSystem reports a
 * completed mission. It also plays a white screen flash, a chain of coroutines that raises the
 * flash sprite's alpha step by step and then lowers it, with each step starting the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIController_Game : MonoBehaviour
{
    public enum DisplayType
    {
        Crash,
        DelayedCrash,
        Overlay,
        GameOver,
    }

    #region Singleton Stuff
    private static volatile UIController_Game _instance;
    private static object _lock = new object();

    [SerializeField]
    private Camera uiCamera;

    [SerializeField]
    private UIStateToggleBtn btn_trafficLights;

    [SerializeField]
    private GameObject go_crash_continue;

    [SerializeField]
    private GameObject go_pause;

    [SerializeField]
    private GameObject go_scoreBackground;

    [SerializeField]
    private GameObject go_missionPopup;

    [SerializeField]
    private GameObject go_pause_soundOn;

    [SerializeField]
    private GameObject go_pause_soundOff;

    [SerializeField]
    private List<LaneScore> laneScores;

    public Camera UICamera
    {
        get { return uiCamera; }
    }

    public UIStateToggleBtn Btn_TrafficLights
    {
        get { return btn_trafficLights; }
    }

    public List<LaneScore> LaneScores
    {
        get { return laneScores; }
    }

    [SerializeField]
    private SpriteText txt_mainScore;

    public SpriteText Txt_MainScore
    {
        get { return txt_mainScore; }
    }

    public GameObject GO_MissionPopup
    {
        get { return go_missionPopup; }
    }

    public GameObject GO_SoundOn
    {
        get { return go_pause_soundOn; }
    }

    public GameObject GO_SoundOff
    {
        get { return go_pause_soundOff; }
    }

    [SerializeField]
    private PackedSprite ps_whiteFlash;

    [SerializeField]
    private AudioSource AS_forward;

    public AudioSource AS_Forward
    {
        get { return AS_forward; }
    }

    [SerializeField]
    private AudioSource AS_backward;

    public AudioSource AS_Backward
    {
        get { return AS_backward; }
    }

    [SerializeField]
    private AnimateUiIntoPlacedPosition animateDamageScoreIn;
    
    // singleton gumph
    private UIController_Game() { }
    /// <summary>
    /// Returns the registered instance, or builds a new GameObject with this component if none is
    /// registered. Awake keeps the first instance and destroys duplicates.
    /// </summary>
    public static UIController_Game Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    GameObject singletonObject = new GameObject();
                    singletonObject.AddComponent<UIController_Game>();
                    _instance = singletonObject.GetComponent<UIController_Game>();
                    singletonObject.name = _instance.GetType().ToString();
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            DestroyObject(this.gameObject);
            return;
        }
        else if (_instance == null)
        {
            _instance = this.GetComponent<UIController_Game>();
        }

        MyAwake();
    }

    #endregion

    void MyAwake()
    {
        // orthographicSize is half the camera's view height, so the popup starts at that world
        // height on the y axis.
        go_missionPopup.transform.position = Vector3.up * uiCamera.orthographicSize;
    }
    
    void Start()
    {
        // Subscribed here and removed in OnDestroy, so a destroyed controller no longer receives
        // the event.
        MissionSystem.didCompleteMission += MissionComplete;
    }

    void OnDestroy()
    {
        MissionSystem.didCompleteMission -= MissionComplete;
    }

    #region Functions

    public void EnableAssets(DisplayType type, bool state)
    {
        // GameOver has no case here, so passing it changes nothing.
        switch (type)
        {
            case DisplayType.Crash:
                btn_trafficLights.gameObject.active = state;
                break;
            case DisplayType.DelayedCrash:
                // Showing plays the damage score's slide-in. Hiding deactivates its object rather
                // than animating it out.
                if (state)
                {
                    animateDamageScoreIn.Animate();
                }
                else
                {
                    animateDamageScoreIn.gameObject.SetActive(false);
                }
                go_crash_continue.SetActiveRecursively(state);
                break;
            case DisplayType.Overlay:
                go_scoreBackground.SetActiveRecursively(state);
                go_pause.SetActiveRecursively(state);
                // Once the game is over, the traffic-light button is left as it is.
                if (!GameManager.Instance.GameOver)
                {
                    btn_trafficLights.gameObject.active = state;
                }
                break;
        }
    }

    private void MissionComplete(int missionIndex)
    {
        go_missionPopup.GetComponent<MissionPopup>().BringIn(missionIndex);
    }


    public void Flash()
    {
        // The overlay is hidden here at once, and hidden again when the flash peaks.
        StartCoroutine(FlashUp(0));
        EnableAssets(DisplayType.Overlay, false);
    }

    IEnumerator FlashUp(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Each step adds 0.1 alpha and then waits 0.005 s, which is at least one frame. A flash
        // starting from alpha 0 peaks after about ten steps.
        if (ps_whiteFlash.color.a < 1)
        {
            ps_whiteFlash.SetColor(new Color(1, 1, 1, ps_whiteFlash.color.a + 0.1f));
            StartCoroutine(FlashUp(.005f));
        }
        else
        {
            StartCoroutine(FlashDown(0));
            EnableAssets(DisplayType.Overlay, false);
        }
}
    IEnumerator FlashDown(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (ps_whiteFlash.color.a > 0)
        {
            // Fading drops 0.025 alpha every 0.05 s, which from full alpha takes about 40 steps,
            // roughly two seconds.
            ps_whiteFlash.SetColor(new Color(1, 1, 1, ps_whiteFlash.color.a - .025f));
            StartCoroutine(FlashDown(.05f));
        }
    }
    #endregion
}
