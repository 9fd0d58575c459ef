/*
 * Tracks the best challenge score and damage in PlayerPrefs, but records them only once the player
 * is eligible, either from a saved flag or after enough replays. Instance creates a GameObject
 * carrying the component on first access, and Awake keeps a single instance alive across scene
 * loads. Start loads the saved bests and eligibility, Report updates the bests, and ResetRecords
 * clears the per-run new-best flags.
 */
using UnityEngine;
using DallaVo;
using Prime31;

public class ChallengeManager : MonoBehaviour
{
    public enum Type
    {
        Score, Damage
    }

    private static volatile ChallengeManager _instance;
    private static object _lock = new object();

    private bool eligibleToScore=false;
    private int replays = 0;
    private bool newBestScore = false;
    private bool newBestDamage = false;
    private int bestScore, bestDamage;

    private ChallengeManager()
	{
	}
	
	public bool NewBestScore
	{
		get{ return newBestScore; }
	}
	
	public bool NewBestDamage
	{
		get{ return newBestDamage; }
	}
    public int BestScore
    {
        get { return bestScore; }
        set { bestScore = value; }
    }  
    public int BestDamage
    {
        get { return bestDamage; }
        set { bestDamage = value; }
    }


    void Start()
    {
        // A missing key reads as 0, so a first run starts with bests of 0 and the player not
        // eligible.
        bestScore = PlayerPrefs.GetInt("Challenge_BestScore");
        bestDamage = PlayerPrefs.GetInt("Challenge_BestDamage");
        this.eligibleToScore = PlayerPrefs.GetInt("EligibleToScore") == 0 ? false : true;
    }
	
	void Destroy()
	{
	}

    public void ResetRecords()
    {
        if (!eligibleToScore)
        {
            replays++;
            // Replays are counted only while the player is ineligible, and the count starts at 0
            // each session; the fourth call makes the player eligible and saves the flag so later
            // sessions start eligible.
            if (replays > 3)
            {
                eligibleToScore = true;
                PlayerPrefs.SetInt("EligibleToScore", 1);
            }
        }
        newBestScore = newBestDamage = false;
    }

    public void OpenLeaderboards()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            AlertManager.ShowAlert(CopyScript.Instance.GetInternet.cannotConnect_Title,CopyScript.Instance.GetInternet.cannotConnect_Body,"OK");
            return;
        }
    }

    public bool Report(Type type, int param)
    {
        if (!eligibleToScore)
        {
            return false;
        }
        switch (type)
        {
            case Type.Score:
                // Strictly greater, so equalling the current best changes nothing.
                if (param > bestScore)
                {
					bestScore = param;
					PlayerPrefs.SetInt ("Challenge_BestScore", param);
					newBestScore = true;
                }
                // Returns the run's flag rather than this call's outcome, so it stays true after a
                // new best until ResetRecords clears it.
                return newBestScore;
            case Type.Damage:
                if (param > bestDamage)
                {
                    bestDamage = param;
                    PlayerPrefs.SetInt("Challenge_BestDamage", param);
                    newBestDamage = true;
                }
                return newBestDamage;
            default:
                return false;
        }
    }
	
	public static ChallengeManager Instance
	{
		get
		{
			if (_instance == null)
			{
				lock (_lock)
				{
					GameObject o = new GameObject ();
					o.AddComponent<ChallengeManager>();
					_instance = o.GetComponent<ChallengeManager> ();
					o.name = _instance.GetType().ToString();
				}
			}
			return _instance;
		}
	}
	
	void Awake()
	{
		DontDestroyOnLoad(this);
		// Any later copy destroys its own GameObject, so only the first registered instance
		// survives.
		if (_instance!=null && _instance!=this)
		{
			Destroy(this.gameObject);
			return;

		}
		
		if (_instance==null)
		{
			_instance = gameObject.GetComponent<ChallengeManager>();
		}
	}
}
