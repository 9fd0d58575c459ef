/*
 * Plays the game-over stamp sequence: each enable after Start runs a coroutine that stamps the
 * score, damage, optional bonus and cash displays in turn, each shrinking from scale 10 to 1 with
 * shake, particles and sound. currentStamp names the display in motion and advances the chain.
 * When cash lands, every mission runs its game-over logic and the credits panel follows. A static
 * instance gives global access, and Awake discards duplicates.
 */
using UnityEngine;
using System.Collections;

public class Controller_GameOver : MonoBehaviour {

    [SerializeField]
    private GameObject go_score;
    [SerializeField]
    private GameObject go_damage;
    [SerializeField]
    private GameObject go_bonus;
    [SerializeField]
    private GameObject go_cash;
    [SerializeField]
    private GameObject particles_stamp;
    [SerializeField]
    private GameObject particles_final;
    [SerializeField]
    private MissionHandler[] missions;
    [SerializeField]
    private AudioSource AS_crash, AS_kerching, AS_noBonus;
    [SerializeField]
    private CameraShakeUI shake;
    [SerializeField]
    private UIPanel panel_credits;
	
	[SerializeField]
	private GameObject bonusRemainingTimer;
    
	private static volatile Controller_GameOver _instance;
    private static object _lock = new object();
    private GameObject currentStamp;
    
    private Controller_GameOver() { }
    /// <summary>
    /// With no instance yet, this creates a new GameObject carrying the component, so Instance
    /// never returns null, though that object's serialized references stay unset.
    /// </summary>
    public static Controller_GameOver Instance {
        get {
            if (_instance == null) {
                lock (_lock) {
                    GameObject go = new GameObject();
                    go.AddComponent<Controller_GameOver>();
                    _instance = go.GetComponent<Controller_GameOver>();
                    go.name = _instance.GetType().ToString();
                }
            }
            return _instance;
        }
    }
    private void Awake () {
        if (_instance != null && _instance != this) {
            Destroy(this.gameObject);
        } else if(_instance == null){
            _instance = this.GetComponent<Controller_GameOver>();
        }
    }
    /// <summary>
    /// False until Start runs. Unity calls OnEnable before Start on first activation, so the
    /// sequence only plays on later enables.
    /// </summary>
    bool started=false;
    private bool HasBonusEnabled {
        get {
            return GameManager.Instance.IsBonusScoreEnabled;
        }
    }
    /// <summary>
    /// Zeroes every display's scale so each is hidden until stamped. StampScore treats a scale of
    /// zero or below as not started and jumps it to 10.
    /// </summary>
    private void Start () {
        started = true;
        currentStamp = go_score;
        
        go_bonus.transform.localScale = Vector3.zero;
        go_cash.transform.localScale = Vector3.zero;
        go_damage.transform.localScale = Vector3.zero;
        go_score.transform.localScale = Vector3.zero;
    }
    private void OnEnable () {
		if(started){
			if(!BonusScoreController.HasRemainingBonusTime){
				Destroy(bonusRemainingTimer);
			}
			StartCoroutine(StampScore(0.5f));
		}
    }
    public void CreditsRung () {
        Instantiate(particles_final, go_cash.transform.position, Quaternion.identity);
    }
    /// <summary>
    /// Each call shrinks the current display by 50 × deltaTime and reschedules itself 0.01 s later
    /// until the scale drops under 1, then clamps it to 1 and moves on. With deltaTime 0.02 the
    /// scale goes 10, 9, … 1, 0 and is clamped on about the tenth step.
    /// </summary>
    private IEnumerator StampScore (float waitTime) {
        yield return new WaitForSeconds(waitTime);
        if (currentStamp.transform.localScale.x <= 0) {
            currentStamp.transform.localScale = new Vector3(10, 10, 10);
        }    
        currentStamp.transform.localScale -= new Vector3(50, 50, 50) * Time.deltaTime;
        
        if (currentStamp.transform.localScale.x < 1) {
            currentStamp.transform.localScale = new Vector3(1, 1, 1);
            if (currentStamp == go_score) {
                shake.Shake();
                currentStamp = go_damage;
                Instantiate(particles_stamp, go_score.transform.position, Quaternion.identity);
                AS_crash.Play();
                StartCoroutine(StampScore(0.5f));
            } else if(currentStamp == go_damage) {
                shake.Shake();
                if(HasBonusEnabled){
                currentStamp = go_bonus;
                } else {
                    currentStamp = go_cash;
                }
                Instantiate(particles_stamp, go_damage.transform.position, Quaternion.identity);
                AS_crash.Play();
                StartCoroutine(StampScore(0.5f));
            } else if (currentStamp == go_bonus) {
                currentStamp = go_cash;
                // The flag is read again here; if it has turned off since the damage stamp, only
                // the no-bonus sound plays.
                if(HasBonusEnabled){
                Instantiate(particles_stamp, go_bonus.transform.position, Quaternion.identity);
                AS_crash.Play();
                shake.Shake();
                } else {
                    AS_noBonus.Play();
                }
                StartCoroutine(StampScore(0.5f));
            } else if (currentStamp == go_cash) {
                shake.Shake();
                Instantiate(particles_stamp, go_cash.transform.position, Quaternion.identity);  
                AS_kerching.Play();
                // The chain stops here: no further StampScore call is made.
                for (int i = 0; i < missions.Length; i++)
                    missions[i].GameOverLogic();
                StartCoroutine(BringInCreditsPanel(0.5f));
            }
        } else {
            StartCoroutine(StampScore(0.01f));
        }  
    }
    private IEnumerator BringInCreditsPanel (float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        panel_credits.BringIn();    
    }
}
