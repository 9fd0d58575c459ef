/*
 * Holds one mission's definition and progress, with the Type string choosing how progress is
 * counted and when the mission counts as complete. Param1 is the target, and Param2 sets either
 * the CONSECUTIVE window length or the TIMED age limit. The reporting methods feed per-session
 * state, and HasCompletedThisSession compares that state with Param1. Completion persists in
 * PlayerPrefs under the mission's Name, so missions that share a Name share one stored flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission  {

    //Basic attributes
    public string Name;
    public string Desc;
    public string GID;
    public string Type;
    
    public float Param1;
    public float Param2;

    public int Credits;
    public int IID;

    private bool complete;
    private float globalProgression;
    private float singleProgression;
    private float setval;
    private int[] consecutiveKills;

    private List<float> timedAges = new List<float>();
    private bool isPartOfOriginalSetOfMissions;

    private bool invalidated;


    
    public Mission(string Name, string Desc, string GID, string Type, float Param1, float Param2, int Credits, int IID, bool partOfOriginalSetOfMissions = true) {
        this.Name = Name;
        this.Desc = Desc;
        this.GID = GID;
        this.Type = Type;
        this.Param1 = Param1;
        this.Param2 = Param2;
        this.Credits = Credits;
        this.IID = IID;
        this.isPartOfOriginalSetOfMissions = partOfOriginalSetOfMissions;
        
        // Only CONSECUTIVE missions get the window here, sized by Param2 truncated to int, so 3.0
        // gives three slots. For other types the array stays null until Reset allocates it.
        if (Type == "CONSECUTIVE") {
            consecutiveKills = new int[(int)Param2];
        }
    }

    public bool IsPartOfOriginalSetOfMissions {
        get {
            return isPartOfOriginalSetOfMissions;
        }
    }

    private string UniqueMissionCompleteKey {
        get { return this.Name; }
    }
    public bool IsStoredAsCompleted {
        // PlayerPrefs returns 0 for a missing key, so a mission that was never stored reads as not
        // completed.
        get { return PlayerPrefs.GetInt(UniqueMissionCompleteKey) == 1 ? true : false; }
    }    
    public void StoreAsCompleted() {
        PlayerPrefs.SetInt(UniqueMissionCompleteKey, 1);
    }

    public void ResetPersistentData() {
        PlayerPrefs.SetInt(UniqueMissionCompleteKey, 0);
    }

    /// <summary>
    /// Only SINGLE and GLOBAL report progress here; every other type, including INVALID, reads 0.
    /// </summary>
    public float GenericProgress {
        get {
            if (Type == "SINGLE") {
                return singleProgression;
            } else if (Type == "GLOBAL") {
                return globalProgression;
            }
            return 0.0f;
        }
    }

    public float GlobalProgression {
        get {
            return globalProgression;
        }
    }

    public void SetGlobalProgression(float progression) { 
        this.globalProgression= progression;
    }

    /// <summary>
    /// Clears per-session counters before a run. globalProgression and timedAges are left as they
    /// are, so GLOBAL progress carries across sessions.
    /// </summary>
    public void Reset() {
        singleProgression = 0.0f;
        setval = 0.0f;
        consecutiveKills = new int[(int)Param2];

        this.invalidated = false;

    }
    
    /// <summary>
    /// A mission that is already complete this session cannot be invalidated, so an INVALID mission
    /// that has reached Param1 stays complete.
    /// </summary>
    public void Invalidate() {
        if (!HasCompletedThisSession) {
            this.invalidated = true;
        }
    }

    /// <summary>
    /// Every non-GLOBAL type, including INVALID, accumulates in singleProgression.
    /// </summary>
    public void IncrementProgression(float amount) {
        if (Type == "GLOBAL") {
            globalProgression += amount;
        } else {
            singleProgression += amount;
        }
    }

    /// <summary>
    /// With a window of 3 holding [1,2,3], reporting 4 gives [2,3,4], whose sum of 9 is then
    /// compared with Param1.
    /// </summary>
    public void ReportConsecutive(int killsFromShot) {
        if (HasCompletedThisSession) { return; }
        // The window slides: older reports shift down and the newest takes the last element.
        for (int i = 1; i < consecutiveKills.Length; i++) {
            consecutiveKills[i - 1] = consecutiveKills[i];
        }
        if (consecutiveKills.Length > 0) {
            this.consecutiveKills[consecutiveKills.Length - 1] = killsFromShot;
        }
    }

    public void ReportTimedOccurance() {
        if (HasCompletedThisSession) { return; }
        timedAges.Add(0.0f);
    }

    public void SetVal(int val) {
        setval = val;
    }

    /// <summary>
    /// Each entry is checked before it ages, so it can exceed Param2 by up to one deltaTime before
    /// the next call removes it. The i-- keeps the loop on the element that shifted into the
    /// removed position.
    /// </summary>
    public void UpdateTimer(float deltaTime) {
        if (HasCompletedThisSession) { return; }
        for (int i = 0; i < timedAges.Count; i++) {
            if (timedAges[i] > this.Param2) {
                timedAges.RemoveAt(i);
                i--;
            } else {
                timedAges[i] += deltaTime;
            }
            
        }
    }

    /// <summary>
    /// Clears the longer-lived state: GLOBAL progress and TIMED occurrences. Other types are left
    /// untouched.
    /// </summary>
    public void ResetMission() {
        switch (this.Type) {
            case "GLOBAL":
                globalProgression = 0.0f;
                break;
            case "TIMED":
                timedAges.Clear();
                break;
            default:
            break;
        }
    }

    /// <summary>
    /// Reading this has a side effect, because a true result writes the completion flag to
    /// PlayerPrefs. An unrecognised Type is never complete.
    /// </summary>
    public bool HasCompletedThisSession {
        get {
            bool completeThisSession = false;
            if (Type == "GLOBAL") {
                if (globalProgression >= Param1) {
                    completeThisSession = true;
                }
            } else if (Type == "SINGLE") {
                if (singleProgression >= Param1) {
                    completeThisSession = true;
                }
            } else if (Type == "TIMED") {
                // The count must exceed Param1, so Param1 = 2 needs three occurrences inside the
                // Param2 window.
                if (timedAges.Count > Param1) {
                    completeThisSession = true;
                }
            } else if (Type == "INVALID") {
                if (!invalidated && singleProgression >= Param1) {
                    completeThisSession = true;
                }
            } else if (Type == "CONSECUTIVE") {
                int sum = 0;
                for (int i = 0; i < consecutiveKills.Length; i++) {
                    sum += this.consecutiveKills[i];
                }
                if (sum >= Param1) {
                    completeThisSession = true;
                }
            } else if (Type == "SETVAL") {
                // This is exact float equality, and setval always holds an int, so only a
                // whole-number Param1 can ever match.
                if (setval == Param1) {
                    completeThisSession = true;
                }
            }
            if (completeThisSession) {
                StoreAsCompleted();
            }
            return completeThisSession;
        }
    }
}
