/*
 * Keeps three active mission slots, each holding an index into MissionData.Data or -1 when empty,
 * and persists those indices plus each slot's global progression in PlayerPrefs. Initialize must
 * run first: it loads or starts the slots once, and until then every slot reads as empty. Gameplay
 * reports arrive by GID and go to every slot whose mission has that GID, after which
 * CheckMissionComplete raises didCompleteMission with the slot number. AdvanceMission swaps a
 * finished slot for the next incomplete mission not already held. Once every mission is stored as
 * completed, the whole set starts over.
 */
using System;
using System.Linq;
using UnityEngine;

public static class MissionSystem {

    #region delegates
    /// <summary>
    /// Listeners receive the slot number, 0 to 2, not the mission's position in MissionData.Data.
    /// </summary>
    public delegate void MissionIndex(int index);
    public static event MissionIndex didCompleteMission;
    #endregion

    #region Constants

    /// <summary>
    /// Slot keys are built by appending 1 to 3, giving ActiveMissionIndex1 and so on;
    /// MISSION_PROGRESS is suffixed the same way.
    /// </summary>
    private const string MISSION_PREFIX = "ActiveMissionIndex";
    private const string MISSION_PROGRESS = "ActiveMissionProgress";

    /// <summary>
    /// Stored as an int. A value of 0, including a missing key, means the slots have never been set
    /// up.
    /// </summary>
    private const string MISSION_STARTED = "MissionsStartedBool";
    /// <summary>
    /// Public GID strings. The reporting methods compare a passed gid with each active mission's
    /// GID by exact string equality.
    /// </summary>
    public const string GID_BLOW_PARKED = "BLOW_PARKED";
    public const string GID_BLOW_PTANKER = "BLOW_PTANKER";
    public const string GID_BLOW_S_PTANKER = "BLOW_S_PTANKER";
    public const string GID_CRASH_3WHEELER = "CRASH_3WHEELER";
    public const string GID_CRASH_CARS = "CRASH_CARS";
    public const string GID_CRASH_TRANSPORTER = "CRASH_CARTRAN";
    public const string GID_CRASH_COACH = "CRASH_COACH";
    public const string GID_CRASH_COURIER = "CRASH_COURIER";
    public const string GID_CRASH_HIPPIE = "CRASH_HVAN";
    public const string GID_CRASH_LIMO = "CRASH_LIMO";
    public const string GID_CRASH_LONBUS = "CRASH_LONBUS";
    public const string GID_CRASH_LONBUS_TRADITIONAL = "CRASH_LONBUS_L1";
    public const string GID_CRASH_LONBUS_CLASSIC = "CRASH_LONBUS_L2";
    public const string GID_CRASH_LONBUS_HISTORIC = "CRASH_LONBUS_L3";
    public const string GID_CRASH_LONBUS_TOURIST = "CRASH_LONBUS_L4";
    public const string GID_CRASH_LUXURY = "CRASH_LUXURY";
    public const string GID_CRASH_MICRO = "CRASH_MICRO";
    public const string GID_CRASH_SPORTS = "CRASH_SPORTS";
    public const string GID_CRASH_SUPERLUX = "CRASH_SUPERLUX";
    public const string GID_CRASH_TANK = "CRASH_TANK";
    public const string GID_CRASH_TAXI = "CRASH_TAXI";
    public const string GID_CRASH_TRACTOR = "CRASH_TRACTOR";
    public const string GID_CRASH_TRUCK = "CRASH_TRUCK";
    public const string GID_CRASH_WHITEVAN = "CRASH_WVAN";
    public const string GID_CRASH_BEETLE = "CRASH_BEETLE";
    public const string GID_CRASH_YELLOWCAB = "CRASH_YELLOWCAB";
    public const string GID_CRASH_BIGRIG = "CRASH_BIGRIG";
    public const string GID_CRASH_USPOLICE = "CRASH_USPOLICE";
    public const string GID_CRASH_ADTRUCK = "CRASH_ADTRUCK";
    public const string GID_CRASH_HOTDOG = "CRASH_HOTDOG";
    public const string GID_CRASH_DOGVAN = "CRASH_DOGVAN";
    public const string GID_CRASH_HUMMER = "CRASH_HUMMER";
    public const string GID_CRASH_GENERALLEE = "CRASH_GENERALLEE";
    public const string GID_EARN_CREDITS = "EARN_CREDITS";
    public const string GID_EARN_S_CREDITS = "EARN_S_CREDITS";
    public const string GID_HIT_ARCHWAY = "HIT_ARCHWAY";
    public const string GID_HIT_BATTERSEA = "HIT_BATTERSEA";
    public const string GID_HIT_BIGBEN = "HIT_BIGBEN";
    public const string GID_HIT_BUCKINGHAM = "HIT_BUCKINGHAM";
    public const string GID_HIT_DEALER = "HIT_DEALER";
    public const string GID_HIT_LIGHTS = "HIT_LIGHTS";
    public const string GID_HIT_NELSONCOL = "HIT_NELSONCOL";
    public const string GID_HIT_PETROLSTATION = "HIT_PETROLSTATION";
    public const string GID_HIT_PHONEBOX = "HIT_PHONEBOX";
    public const string GID_HIT_PICCADILY = "HIT_PICCADILY";
    public const string GID_HIT_POLICEBOX = "HIT_POLICEBOX";
    public const string GID_HIT_POSTBOX = "HIT_POSTBOX";
    public const string GID_HIT_PUB = "HIT_PUB";
    public const string GID_HIT_SCAFFOLD = "HIT_SCAFFOLD";
    public const string GID_HIT_SIGNS = "HIT_SIGNS";
    public const string GID_HIT_SUBWAY = "HIT_SUBWAY";
    public const string GID_HIT_TOWERLON = "HIT_TOWERLON";

    public const string GID_HIT_COURTHOUSE = "HIT_COURTHOUSE";
    public const string GID_HIT_STATUELIBERTY = "HIT_STATUELIBERTY";
    public const string GID_HIT_TIMESQUARE = "HIT_TIMESQUARE";

    public const string GID_DESTROY_HISTORIC = "MULTI_HISTORIC";
    public const string GID_DESTROY_TOURIST = "MULTI_TOURIST";
    public const string GID_DESTROY_CLASSIC = "MULTI_CLASSIC";
    public const string GID_DESTROY_NEWYORK = "MULTI_NEWYORK";
    public const string GID_PASS_3WHEELER = "PASS_3WHEELER";
    public const string GID_PASS_CARS = "PASS_CARS";
    public const string GID_PASS_TRANSPORTER = "PASS_CARTRAN";
    public const string GID_PASS_COACH = "PASS_COACH";
    public const string GID_PASS_COURIER = "PASS_COURIER";
    public const string GID_PASS_HIPPIE = "PASS_HVAN";
    public const string GID_PASS_LIMOUSINE = "PASS_LIMOUSINE";
    public const string GID_PASS_LONBUS = "PASS_LONBUS";
    public const string GID_PASS_LUXURY = "PASS_LUXURY";
    public const string GID_PASS_MICRO = "PASS_MICRO";
    public const string GID_PASS_SPORTS = "PASS_SPORTS";
    public const string GID_PASS_SUPERLUX = "PASS_SUPERLUX";
    public const string GID_PASS_TANK = "PASS_TANK";
    public const string GID_PASS_TANKER = "PASS_PTANKER";
    public const string GID_PASS_TAXI = "PASS_TAXI";
    public const string GID_PASS_TRACTOR = "PASS_TRACTOR";
    public const string GID_PASS_TRUCK = "PASS_TRUCK";
    public const string GID_PASS_WHITEVAN = "PASS_WVAN";
    public const string GID_PASS_POLICE = "PASS_POLICE";
    public const string GID_PASS_AMBULANCE = "PASS_AMBO";
    public const string GID_PASS_FIRETRUCK = "PASS_FIRE";
    public const string GID_PASS_BEETLE = "PASS_BEETLE";
    public const string GID_PASS_YELLOWCAB = "PASS_YELLOWCAB";
    public const string GID_PASS_BIGRIG = "PASS_BIGRIG";
    public const string GID_PASS_USPOLICE = "PASS_USPOLICE";
    public const string GID_PASS_ADTRUCK = "PASS_ADTRUCK";
    public const string GID_PASS_HOTDOG = "PASS_HOTDOG";
    public const string GID_PASS_DOGVAN = "PASS_DOGVAN";
    public const string GID_PASS_HUMMER = "PASS_HUMMER";
    public const string GID_PASS_GENERALLEE = "PASS_GENERALLEE";
    public const string GID_USE_TAPLOSIVE = "USE_TAPLOSIVE";
    public const string GID_PHYS_ARCHWAY = "PHYS_ARCHWAY";
    public const string GID_PHYS_FLATROOF = "PHYS_FLATROOF";

    #endregion

    #region Properties

    /// <summary>
    /// A negative index means the slot is empty and yields null. Any other value is used directly
    /// as an index into MissionData.Data.
    /// </summary>
    private static Mission ActiveMission1 {
        get {
            if (activeMissionIndex1 < 0) {
                return null;
            }
            return MissionData.Data[activeMissionIndex1];
        }
    }

    private static Mission ActiveMission2 {
        get {
            if (activeMissionIndex2 < 0) {
                return null;
            }
            return MissionData.Data[activeMissionIndex2];
        }
    }

    private static Mission ActiveMission3 {
        get {
            if (activeMissionIndex3 < 0) {
                return null;
            }
            return MissionData.Data[activeMissionIndex3];
        }
    }

    #endregion

    #region Private fields

    /// <summary>
    /// Guards Initialize so the load runs once per process; the slot indices stay -1 until then.
    /// </summary>
    private static bool initialized;
    private static int activeMissionIndex1 = -1;
    private static int activeMissionIndex2 = -1;
    private static int activeMissionIndex3 = -1;

    #endregion

    #region Public methods

    public static void Initialize() {
        if (!initialized) {
            initialized = true;
            LoadFromPlayerPrefs();
        }
    }

    #endregion

    #region Private methods

    private static void LoadFromPlayerPrefs() {
        // GetInt yields 0 when the key is missing, so a first launch takes the fresh-start path.
        int hasStarted = PlayerPrefs.GetInt(MISSION_STARTED);
        if (hasStarted == 0) {
            StartMissionsFromStart();
        }
        else {
            activeMissionIndex1 = PlayerPrefs.GetInt(MISSION_PREFIX + 1);
            activeMissionIndex2 = PlayerPrefs.GetInt(MISSION_PREFIX + 2);
            activeMissionIndex3 = PlayerPrefs.GetInt(MISSION_PREFIX + 3);
            int[] missionIndices = { activeMissionIndex1, activeMissionIndex2, activeMissionIndex3 };
            // Missions are handed out in order, so every original-set mission below the lowest
            // held index must already be done. For example, slots holding 4, 6 and 5 mark missions
            // 0 to 3 as completed. An empty slot makes the minimum -1, which skips this pass.
            int minIndex = missionIndices.Min();
            for (int i = 0; i < minIndex; i++) {
                Mission m = MissionData.Data[i];
                if ((m.IsStoredAsCompleted == false) && m.IsPartOfOriginalSetOfMissions) {
                    m.StoreAsCompleted();
                }
            }

            // A slot can still hold a mission that was completed but never advanced. Such a slot
            // is swapped for the first mission that is neither completed nor held by any slot, and
            // its stored progress is zeroed so the new mission does not inherit it. If no such
            // mission exists, the slot keeps the completed one.
            for (int i = 0; i < missionIndices.Length; i++) {
                if (missionIndices[i] < 0) { continue; }
                Mission m = MissionData.Data[missionIndices[i]];
                if (m.IsStoredAsCompleted) {
                    for (int j = 0; j < TotalCount; j++) {
                        Mission sm = MissionData.Data[j];
                        if (sm.IsStoredAsCompleted == false && missionIndices.Any(delegate (int k) { return k == j; }) == false) {
                            if (missionIndices[i] != j) {
                                PlayerPrefs.SetFloat(MISSION_PROGRESS + (i + 1), 0.0f);
                            }
                            missionIndices[i] = j;
                            break;
                        }
                    }
                }
            }

            // Progress is restored only into GlobalProgression, so only GLOBAL missions carry
            // progress between launches.
            activeMissionIndex1 = missionIndices[0];
            activeMissionIndex2 = missionIndices[1];
            activeMissionIndex3 = missionIndices[2];
            if (ActiveMission1 != null) {
                ActiveMission1.SetGlobalProgression(PlayerPrefs.GetFloat(MISSION_PROGRESS + 1));
            }

            if (ActiveMission2 != null) {
                ActiveMission2.SetGlobalProgression(PlayerPrefs.GetFloat(MISSION_PROGRESS + 2));
            }

            if (ActiveMission3 != null) {
                ActiveMission3.SetGlobalProgression(PlayerPrefs.GetFloat(MISSION_PROGRESS + 3));
            }

        }

        // Written back on both paths so the started flag and any swapped slot indices persist.
        SaveToPlayerPrefs();
    }

    private static void SaveToPlayerPrefs() {
        // Empty slots store -1. Their progress keys are not rewritten and keep whatever value they
        // last held.
        PlayerPrefs.SetInt(MISSION_STARTED, 1);
        PlayerPrefs.SetInt(MISSION_PREFIX + 1, activeMissionIndex1);
        PlayerPrefs.SetInt(MISSION_PREFIX + 2, activeMissionIndex2);
        PlayerPrefs.SetInt(MISSION_PREFIX + 3, activeMissionIndex3);
        if (ActiveMission1 != null) {
            PlayerPrefs.SetFloat(MISSION_PROGRESS + 1, ActiveMission1.GlobalProgression);
        }

        if (ActiveMission2 != null) {
            PlayerPrefs.SetFloat(MISSION_PROGRESS + 2, ActiveMission2.GlobalProgression);
        }

        if (ActiveMission3 != null) {
            PlayerPrefs.SetFloat(MISSION_PROGRESS + 3, ActiveMission3.GlobalProgression);
        }
    }

    /// <summary>
    /// Clears every mission's completion flag and progress, including ones outside the original
    /// set, and fills slots with the first three missions. It assumes MissionData.Data holds at
    /// least three entries.
    /// </summary>
    private static void StartMissionsFromStart() {
        activeMissionIndex1 = 0;
        activeMissionIndex2 = 1;
        activeMissionIndex3 = 2;
        // ResetMission clears GLOBAL progress and TIMED occurrences for each mission. Per-session
        // counters are cleared separately through Reset.
        foreach (Mission m in MissionData.Data) {
            m.ResetPersistentData();
            m.ResetMission();
        }
        SaveToPlayerPrefs();
    }

    /// <summary>
    /// Callers check that the slot is non-null first, and an index outside 0 to 2 does nothing.
    /// Because HasCompletedThisSession stores completion as it reads, this also persists the
    /// result. The event fires on every check that finds the mission complete, including later
    /// reports after it first finished.
    /// </summary>
    private static void CheckMissionComplete(int index) {
        if (index == 0) {
            if (ActiveMission1.HasCompletedThisSession) {
                if (didCompleteMission != null) {
                    didCompleteMission(0);  
                }
                
            }
        }
        else if (index == 1) {
            if (ActiveMission2.HasCompletedThisSession) {
                if (didCompleteMission != null) {
                    didCompleteMission(1);
                }
            }
        }
        else if (index == 2) {
            if (ActiveMission3.HasCompletedThisSession) {
                if (didCompleteMission != null) {
                    didCompleteMission(2);
                }
            }
        }
    }

    #endregion

    #region Public methods

    public static void IncrementProgression(string gid, float incrementAmount) {

        // Reports are ignored while the game over screen is shown, so nothing counts after a run
        // ends.
        if (GameManager.Instance.GameOverScreen) { return; }

        // Slots are checked independently, so two slots with the same GID each receive the
        // increment and each can fire the event.
        if (ActiveMission1 != null && ActiveMission1.GID == gid) {
            ActiveMission1.IncrementProgression(incrementAmount);
            // Saved at once. For non-GLOBAL types GlobalProgression is unchanged by the increment,
            // so the value written stays whatever was last loaded or set.
            PlayerPrefs.SetFloat(MISSION_PROGRESS + 1, ActiveMission1.GlobalProgression);
            CheckMissionComplete(0);
        }

        if (ActiveMission2 != null && ActiveMission2.GID == gid) {
            ActiveMission2.IncrementProgression(incrementAmount);
            PlayerPrefs.SetFloat(MISSION_PROGRESS + 2, ActiveMission2.GlobalProgression);
            CheckMissionComplete(1);
        }

        if (ActiveMission3 != null && ActiveMission3.GID == gid) {
            ActiveMission3.IncrementProgression(incrementAmount);
            PlayerPrefs.SetFloat(MISSION_PROGRESS + 3, ActiveMission3.GlobalProgression);
            CheckMissionComplete(2);
        }
    }

    /// <summary>
    /// Adds an occurrence aged zero to each matching slot. No progress is saved, since TIMED state
    /// lives only in memory.
    /// </summary>
    public static void ReportTimedOccurance(string gid) {
        if (GameManager.Instance.GameOverScreen) { return; }
        if (ActiveMission1 != null && ActiveMission1.GID == gid) {
            ActiveMission1.ReportTimedOccurance();
            CheckMissionComplete(0);
        }

        if (ActiveMission2 != null && ActiveMission2.GID == gid) {
            ActiveMission2.ReportTimedOccurance();
            CheckMissionComplete(1);
        }

        if (ActiveMission3 != null && ActiveMission3.GID == gid) {
            ActiveMission3.ReportTimedOccurance();
            CheckMissionComplete(2);
        }
    }

    /// <summary>
    /// Unlike the other reporting methods, this is not blocked by the game over screen. The check
    /// after invalidating still reports a mission that was already complete, since Invalidate
    /// leaves those untouched.
    /// </summary>
    public static void InvalidateMission(string gid) {
        if (ActiveMission1 != null && ActiveMission1.GID == gid) {
            ActiveMission1.Invalidate();
            CheckMissionComplete(0);
        }

        if (ActiveMission2 != null && ActiveMission2.GID == gid) {
            ActiveMission2.Invalidate();
            CheckMissionComplete(1);
        }

        if (ActiveMission3 != null && ActiveMission3.GID == gid) {
            ActiveMission3.Invalidate();
            CheckMissionComplete(2);
        }
    }

    /// <summary>
    /// Clears per-session counters of the active missions only; stored completion flags and GLOBAL
    /// progress are kept.
    /// </summary>
    public static void ResetActiveMissions() {

        if (ActiveMission1 != null) {
            ActiveMission1.Reset();
        }

        if (ActiveMission2 != null) {
            ActiveMission2.Reset();
        }

        if (ActiveMission3 != null) {
            ActiveMission3.Reset();
        }
    }

    /// <summary>
    /// Only TIMED slots age their occurrences. deltaTime is added to each occurrence, which is
    /// dropped once it is older than the mission's Param2. Aging pauses while the game over screen
    /// is shown.
    /// </summary>
    public static void UpdateActiveMissions(float deltaTime) {
        if (GameManager.Instance.GameOverScreen) { return; }
        if (ActiveMission1 != null) {
            if (ActiveMission1.Type == "TIMED") {
                ActiveMission1.UpdateTimer(deltaTime);
            }
        }

        if (ActiveMission2 != null) {
            if (ActiveMission2.Type == "TIMED") {
                ActiveMission2.UpdateTimer(deltaTime);
            }
        }

        if (ActiveMission3 != null) {
            if (ActiveMission3.Type == "TIMED") {
                ActiveMission3.UpdateTimer(deltaTime);
            }
        }
    }

    /// <summary>
    /// Reads one PlayerPrefs flag per mission on each access, so it walks the whole list every
    /// time.
    /// </summary>
    public static int CompletedCount {
        get {
            return MissionData.Data.Where(m => m.IsStoredAsCompleted).Count();
        }
    }

    public static int TotalCount {
        get {
            return MissionData.Data.Length;
        }
    }

    /// <summary>
    /// Checks the raw index against -1 rather than the mission itself; an index outside 0 to 2
    /// reads as inactive.
    /// </summary>
    public static bool GetMissionActive(int index) {
        if (index == 0) {
            return (activeMissionIndex1 != -1);
        }
        else if (index == 1) {
            return (activeMissionIndex2 != -1);
        }
        else if (index == 2) {
            return (activeMissionIndex3 != -1);
        }
        return false;
    }

    /// <summary>
    /// Capped at the target, so progress of 12 toward a Param1 of 10 reads 10. Types other than
    /// SINGLE and GLOBAL read 0.
    /// </summary>
    public static float GetMissionProgress(int index) {

        if (ActiveMission1 != null && index == 0) {
            return Mathf.Min(ActiveMission1.GenericProgress, ActiveMission1.Param1);
        }


        if (ActiveMission2 != null && index == 1) {
            return Mathf.Min(ActiveMission2.GenericProgress, ActiveMission2.Param1);
        }

        if (ActiveMission3 != null && index == 2) {
            return Mathf.Min(ActiveMission3.GenericProgress, ActiveMission3.Param1);
        }

        return 0.0f;
    }

    /// <summary>
    /// Returns the raw, uncapped target, or 0 for an empty slot. Since GetMissionProgress never
    /// exceeds this value, dividing one by the other gives 0 to 1 for a positive Param1.
    /// </summary>
    public static float GetMissionParam1(int index) {

        if (ActiveMission1 != null && index == 0) {
            return ActiveMission1.Param1;
        }

        if (ActiveMission2 != null && index == 1) {
            return ActiveMission2.Param1;
        }

        if (ActiveMission3 != null && index == 2) {
            return ActiveMission3.Param1;
        }

        return 0.0f;
    }

    /// <summary>
    /// Returns an empty string for an empty slot, which matches none of the Type values compared in
    /// Mission.
    /// </summary>
    public static string GetMissionType(int index) {
        if (ActiveMission1 != null && index == 0) {
            return ActiveMission1.Type;
        }

        if (ActiveMission2 != null && index == 1) {
            return ActiveMission2.Type;
        }

        if (ActiveMission3 != null && index == 2) {
            return ActiveMission3.Type;
        }

        return string.Empty;
    }

    /// <summary>
    /// Replaces the given slot with the first incomplete mission held by no slot, or empties it when
    /// none is left. The caller should pass a slot whose mission is already stored as completed, or
    /// that mission will be offered again later.
    /// </summary>
    public static void AdvanceMission(int index) {
        // Stays true when no mission is both incomplete and unheld.
        bool missionsCompleted = true;
        // A working copy of the slots, so the unheld check sees all three while only the chosen
        // slot changes.
        int[] missionIndices = { activeMissionIndex1, activeMissionIndex2, activeMissionIndex3 };
        for (int i = 0; i < MissionData.Data.Length; i++) {
            Mission m = MissionData.Data[i];
            // When no candidate exists and every mission is complete, the whole set restarts from
            // the beginning; while other slots still hold incomplete missions, the slot is emptied.
            if ((m.IsStoredAsCompleted == false) && missionIndices.Any((int j) => j == i) == false) {
                missionIndices[index] = i;
                missionsCompleted = false;
                break;
            }
        }
        if (missionsCompleted) { missionIndices[index] = -1; }
        activeMissionIndex1 = missionIndices[0];
        activeMissionIndex2 = missionIndices[1];
        activeMissionIndex3 = missionIndices[2];

        if (missionsCompleted == false) {

            // Sends an analytics event at fixed completed counts; CompletedCount is re-read for
            // each comparison.
            if (CompletedCount == 5 || CompletedCount == 20 || CompletedCount == 35 || CompletedCount == 50 || CompletedCount == 100 || CompletedCount == TotalCount) {
                NPFlurryController.ReportSingleEvent("Missions " + CompletedCount + " Complete");
            }
        } else if (CompletedCount == TotalCount) {
            NPFlurryController.ReportSingleEvent("Missions " + TotalCount + " Complete");
            StartMissionsFromStart();
            
        }

        // Saved on every path, including the restart, which has already saved once itself.
        SaveToPlayerPrefs();
    }

    public static string GetMissionName(int index) {

        if (ActiveMission1 != null && index == 0) {
            return ActiveMission1.Name;
        }

        if (ActiveMission2 != null && index == 1) {
            return ActiveMission2.Name;
        }

        if (ActiveMission3 != null && index == 2) {
            return ActiveMission3.Name;
        }

        return String.Empty;
    }

    /// <summary>
    /// Desc is a format string filled with Param1 as {0}. TIMED missions show Param1 + 1 because
    /// they complete only when the occurrence count exceeds Param1, so a Param1 of 2 displays 3.
    /// </summary>
    public static string GetMissionDescription(int index) {

        if (ActiveMission1 != null && index == 0) {
            if (ActiveMission1.Type == "TIMED") {
                return String.Format(ActiveMission1.Desc, ActiveMission1.Param1 + 1.0f);
            }
            else {
                return String.Format(ActiveMission1.Desc, ActiveMission1.Param1);
            }
        }

        if (ActiveMission2 != null && index == 1) {
            if (ActiveMission2.Type == "TIMED") {
                return String.Format(ActiveMission2.Desc, ActiveMission2.Param1 + 1.0f);
            }
            else {
                return String.Format(ActiveMission2.Desc, ActiveMission2.Param1);
            }
        }

        if (ActiveMission3 != null && index == 2) {
            if (ActiveMission3.Type == "TIMED") {
                return String.Format(ActiveMission3.Desc, ActiveMission3.Param1 + 1.0f);
            }
            else {
                return String.Format(ActiveMission3.Desc, ActiveMission3.Param1);
            }
        }

        return String.Empty;
    }

    /// <summary>
    /// Goes through HasCompletedThisSession, so a true result also writes the mission's completion
    /// flag.
    /// </summary>
    public static bool GetMissionComplete(int index) {

        if (ActiveMission1 != null && index == 0) {
            return ActiveMission1.HasCompletedThisSession;
        }

        if (ActiveMission2 != null && index == 1) {
            return ActiveMission2.HasCompletedThisSession;
        }

        if (ActiveMission3 != null && index == 2) {
            return ActiveMission3.HasCompletedThisSession;
        }

        return false;
    }

    /// <summary>
    /// Returns -1 for an empty slot or an index outside 0 to 2; GetMissionCoins does the same.
    /// </summary>
    public static int GetMissionImageID(int index) {

        if (ActiveMission1 != null && index == 0) {
            return ActiveMission1.IID;
        }

        if (ActiveMission2 != null && index == 1) {
            return ActiveMission2.IID;
        }

        if (ActiveMission3 != null && index == 2) {
            return ActiveMission3.IID;
        }

        return -1;
    }

    public static int GetMissionCoins(int index) {
        if (ActiveMission1 != null && index == 0) {
            return ActiveMission1.Credits;
        }

        if (ActiveMission2 != null && index == 1) {
            return ActiveMission2.Credits;
        }

        if (ActiveMission3 != null && index == 2) {
            return ActiveMission3.Credits;
        }

        return -1;
    }

    /// <summary>
    /// Uses the same slot lookup as the other getters and returns string.Empty for an empty slot or
    /// an out-of-range index.
    /// </summary>
    public static string GetMissionGID(int index) {
        if (ActiveMission1 != null && index == 0) {
            return ActiveMission1.GID;
        }

        if (ActiveMission2 != null && index == 1) {
            return ActiveMission2.GID;
        }

        if (ActiveMission3 != null && index == 2) {
            return ActiveMission3.GID;
        }

        return string.Empty;
    }
    #endregion
}
