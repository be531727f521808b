/*
 * Keeps a local table of achievement progress and mirrors it to the platform's achievement and
 * leaderboard services through Unity's Social API, backed by the Google Play Games plugin. On
 * Start the table is loaded from SaveData, or built from defaults and saved, and only then is the
 * platform activated. A successful login pushes every entry whose gs_diff is 1, then fires the
 * loginSuccess callback. The game-event methods look up entries by a key prefix plus a tier index
 * and either unlock them or add to their count. Each achievement report sets gs_diff to 1 before
 * calling the service and clears it only in the success callback, so a failed report is sent again
 * by the next sync.
 */
using System.Collections;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Singleton component reached through the instance property; all state lives on the one object
/// that property creates.
/// </summary>
public class AchievementMgr : MonoBehaviour {
    /// <summary>
    /// Signature of the callback run after a successful authentication.
    /// </summary>
    public delegate void LoginSuccess();

    /// <summary>
    /// Key under which the whole progress table is read from and written to SaveData.
    /// </summary>
    public const string ACHI_INFO = "achievement";
    public LoginSuccess loginSuccess;
    /// <summary>
    /// Maps entry keys such as "score3" or "ttime7" to inner tables with gc_id, gs_id, target, cur,
    /// gc_diff and gs_diff. A gs_diff of 1 means the service has not yet confirmed the latest local
    /// change. The table stays null until Start runs initAchiData.
    /// </summary>
    private Hashtable achiData;
    /// <summary>
    /// Set only by a successful authentication callback and cleared by logout; the UI methods read
    /// it to choose between showing a screen and starting a login.
    /// </summary>
    private bool isLogin = false;
    private static AchievementMgr _instance;

    /// <summary>
    /// Creates a new GameObject carrying this component on first access. Unity calls Start before
    /// that object's first frame update, so achiData is still null if a report method runs in the
    /// same frame as the first access.
    /// </summary>
    public static AchievementMgr instance {
        get {
            if (_instance == null) {
                _instance = new GameObject("AchievementMgr").AddComponent<AchievementMgr>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Returns the live table, not a copy, so any edits a caller makes change this manager's state.
    /// </summary>
    public Hashtable dumpData() {
        return achiData;
    }

    /// <summary>
    /// Loads the table before activating the platform, so syncToCloud always finds achiData once a
    /// login succeeds. DontDestroyOnLoad keeps the object alive across scene loads.
    /// </summary>
    void Start() {
        DontDestroyOnLoad(this);
        initAchiData();
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }

    void OnDestroy() {
    }

    public void init() {
        Debug.Log("achievement init");
    }

    /// <summary>
    /// Authentication finishes asynchronously. On success, the order is: set the flag, push pending
    /// entries, then notify. A handler on loginSuccess therefore runs after every pending report
    /// has been sent, though the sends may not have completed yet.
    /// </summary>
    public void login(bool isForceLogin = false) {
        Social.localUser.Authenticate((bool success) => {
            if (success) {
                Debug.Log("achievement system login success");
                this.isLogin = true;
                syncToCloud();
                if (loginSuccess != null) {
                    loginSuccess();
                }
            } else {
                Debug.Log("Failed to authenticate. reason:" + success);
            }
        });
    }

    public bool getIsLogin() {
        return isLogin;
    }

    public bool isGameCircle() {
        return false;
    }

    /// <summary>
    /// When not logged in, this only starts a login. The achievements screen does not open when
    /// that login completes, unless a loginSuccess handler opens it.
    /// </summary>
    public void showAchievementsUI() {
        if (isLogin) {
            Social.ShowAchievementsUI();
        } else {
            login(true);
        }
    }

    /// <summary>
    /// Follows the same rule as the achievements screen: no leaderboard is shown until a later call
    /// finds isLogin set.
    /// </summary>
    public void showLeaderboardUI() {
        if (isLogin) {
            Social.ShowLeaderboardUI();
        } else {
            login(true);
        }
    }

    /// <summary>
    /// Sends the value to the fixed leaderboard ID "LEADERBOARD_ID_SCORE" through the general
    /// overload below.
    /// </summary>
    public void reportScore(long score) {
        reportScore("LEADERBOARD_ID_SCORE", score);
    }

    /// <summary>
    /// Sends the value to the fixed leaderboard ID "LEADERBOARD_ID_LEVEL" through the same
    /// overload.
    /// </summary>
    public void reportLv(long num) {
        reportScore("LEADERBOARD_ID_LEVEL", num);
    }

    /// <summary>
    /// The result is only logged. Unlike achievement reports, nothing is flagged, so a failed score
    /// submission is not sent again by syncToCloud.
    /// </summary>
    public void reportScore(string leaderboardID, long score) {
        Social.ReportScore(score, leaderboardID, (bool success) => {
            Debug.Log(leaderboardID + " submit: " + success);
        });
    }

    /// <summary>
    /// Loads one board asynchronously and logs one tab-separated line per score, with user ID,
    /// formatted value and date. An empty result logs nothing.
    /// </summary>
    public void dumpLeaderboardData() {
        Social.LoadScores("LEADERBOARD_ID_DUMP", scores => {
            if (scores.Length > 0) {
                Debug.Log("Got " + scores.Length + " scores");
                string myScores = "Leaderboard:\n";
                foreach (IScore score in scores) {
                    myScores += "\t" + score.userID + " " + score.formattedValue + " " + score.date + "\n";
                }

                Debug.Log(myScores);
            }
        });
    }

    /// <summary>
    /// Clears the local flag before signing out, so the UI methods fall back to login from this
    /// point on.
    /// </summary>
    public void logout() {
        isLogin = false;
        PlayGamesPlatform.Instance.SignOut();
    }

    /// <summary>
    /// Sets cur to target so the entry reads as complete locally, then reports 100 percent. The key
    /// must exist: a missing key gives a null data table, and the next line throws
    /// NullReferenceException. The callback captures data, so a late success still clears gs_diff
    /// on that same entry.
    /// </summary>
    public void unlockAchievement(string achi_id) {
        Hashtable data = achiData[achi_id] as Hashtable;
        data["cur"] = data["target"];
        string gsID = (string) data["gs_id"];
        data["gs_diff"] = 1;
        Social.ReportProgress(gsID, 100.0, (bool success) => {
            if (success) {
                Debug.Log("report achievement success");
                data["gs_diff"] = 0;
            }
        });
    }

    /// <summary>
    /// Adds count to cur when isAdd is true; otherwise cur keeps its value. The service receives
    /// count as an increment, not the new total. For example, cur 30 and count 25 store 55 locally
    /// and ask the service to add 25. The cast of Social.Active throws InvalidCastException unless
    /// the Play Games platform is the active one.
    /// </summary>
    public void reportProgress(string achi_id, int count, bool isAdd = true) {
        Hashtable data = achiData[achi_id] as Hashtable;
        int cur_val = int.Parse(data["cur"].ToString());
        int new_val;
        if (isAdd) {
            new_val = cur_val + count;
        } else {
            new_val = cur_val;
        }
        data["cur"] = new_val;
        int target = int.Parse(data["target"].ToString());
        int percent = new_val * 100 / target;
        string gsID = (string) data["gs_id"];
        data["gs_diff"] = 1;

        ((PlayGamesPlatform) Social.Active).IncrementAchievement(gsID, count, (bool success) => {
            if (success) {
                data["gs_diff"] = 0;
            }
        });
    }

    public void loadAllAchi() {
    }

    /// <summary>
    /// Walks every entry and resends each one whose gs_diff is still 1. The reports are
    /// asynchronous, so the flags are cleared one by one as each success callback arrives, possibly
    /// after this method has returned. Only inner tables are written, never achiData itself, so the
    /// enumeration over its keys stays valid.
    /// </summary>
    private void syncToCloud() {
        Debug.Log("sync all of different to cloud.");
        foreach (string key in achiData.Keys) {
            Hashtable data = achiData[key] as Hashtable;
            int gs_diff = int.Parse(data["gs_diff"].ToString());
            int gc_diff = int.Parse(data["gc_diff"].ToString());
            if (gs_diff == 1) {
                Debug.Log("key" + key);
                // The whole local progress is sent as a share of the target, which the service
                // sets rather than adds to; an entry at its target is reported unlocked.
                int target = int.Parse(data["target"].ToString());
                // The value is a double percentage. For example, cur 120 against target 200 sends
                // 60.0; cur 200 against target 200 sends 100.0.
                Social.ReportProgress((string) data["gs_id"], int.Parse(data["cur"].ToString()) * 100.0 / target, (bool success) => {
                    if (success) {
                        data["gs_diff"] = 0;
                    }
                });
            }
        }
    }

    private void reportCallBack(bool success) {
    }

    /// <summary>
    /// Compares the total against the ttime1 to ttime10 targets and unlocks every tier the total
    /// meets. For example, 4000 unlocks ttime1 (600) and ttime2 (3600). Tiers that are already
    /// complete are reported again on every call.
    /// </summary>
    public void totalTimeReport(int count) {
        for (int i = 1; i < 11; i++) {
            Hashtable data = achiData["ttime" + i] as Hashtable;
            int target = int.Parse(data["target"].ToString());
            if (count >= target) {
                unlockAchievement("ttime" + i);
            }
        }
    }

    /// <summary>
    /// Adds the clear count to ccount1 to ccount10. From tier 7 on, count is reassigned, so the
    /// scaling compounds and each cast truncates. For example, 1200 gives 1200 to tiers 1 to 6,
    /// then 1000 to tier 7, 500 to tier 8, 100 to tier 9 and 10 to tier 10.
    /// </summary>
    public void clearCountReport(int count) {
        for (int i = 1; i < 11; i++) {
            if (i == 7) {
                count = (int) (count * 0.8333333333333334);
            } else if (i == 8) {
                count = (int) (count * 0.5);
            } else if (i == 9) {
                count = (int) (count * 0.2);
            } else if (i == 10) {
                count = (int) (count * 0.1);
            }

            reportProgress("ccount" + i, count);
        }
    }

    /// <summary>
    /// Unlocks each score tier whose target is at or below the given score. For example, 4500
    /// unlocks score1 to score4 and reports them all again on each call.
    /// </summary>
    public void maxScore(int score) {
        for (int i = 1; i < 11; i++) {
            Hashtable data = achiData["score" + i] as Hashtable;
            int target = int.Parse(data["target"].ToString());
            if (score >= target) {
                unlockAchievement("score" + i);
            }
        }
    }

    /// <summary>
    /// Only five combo tiers exist, so the loop stops at 5. For example, a combo of 7 unlocks
    /// combo1 to combo3 (targets 3, 5 and 7).
    /// </summary>
    public void maxCombo(int comboValue) {
        for (int i = 1; i < 6; i++) {
            Hashtable data = achiData["combo" + i] as Hashtable;
            int target = int.Parse(data["target"].ToString());
            if (comboValue >= target) {
                unlockAchievement("combo" + i);
            }
        }
    }

    /// <summary>
    /// Unlocks each level tier whose target the level meets. The targets are uneven: a level of 12
    /// unlocks lv1, lv2 and lv3 (targets 2, 4 and 10).
    /// </summary>
    public void maxLv(int lv) {
        for (int i = 1; i < 11; i++) {
            Hashtable data = achiData["lv" + i] as Hashtable;
            int target = int.Parse(data["target"].ToString());
            if (lv >= target) {
                unlockAchievement("lv" + i);
            }
        }
    }

    /// <summary>
    /// Builds the default table only when nothing usable was saved. A non-empty saved table is used
    /// as it is, so it must hold every key the report loops look up, with numeric target and cur
    /// values and a gs_diff value. Defaults added here never reach a player whose save is already
    /// non-empty.
    /// </summary>
    private void initAchiData() {
        Hashtable loadData = SaveData.getHash(ACHI_INFO);
        if (loadData == null || loadData.Count <= 0) {
            achiData = new Hashtable();
            //ccount1
            achiData["ccount1"] = new Hashtable(){
        {"gc_id", "ccount1"},
        {"gs_id", "ACHIEVEMENT_ID_CCOUNT1"},
        {"target", 50},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ccount2
            achiData["ccount2"] = new Hashtable(){
        {"gc_id", "ccount2"},
        {"gs_id", "ACHIEVEMENT_ID_CCOUNT2"},
        {"target", 200},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ccount3
            achiData["ccount3"] = new Hashtable(){
        {"gc_id", "ccount3"},
        {"gs_id", "ACHIEVEMENT_ID_CCOUNT3"},
        {"target", 500},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ccount4
            achiData["ccount4"] = new Hashtable(){
        {"gc_id", "ccount4"},
        {"gs_id", "ACHIEVEMENT_ID_CCOUNT4"},
        {"target", 2000},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ccount5
            achiData["ccount5"] = new Hashtable(){
        {"gc_id", "ccount5"},
        {"gs_id", "ACHIEVEMENT_ID_CCOUNT5"},
        {"target", 5000},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ccount6
            achiData["ccount6"] = new Hashtable(){
        {"gc_id", "ccount6"},
        {"gs_id", "ACHIEVEMENT_ID_CCOUNT6"},
        {"target", 8000},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ccount7
            achiData["ccount7"] = new Hashtable(){
        {"gc_id", "ccount7"},
        {"gs_id", "ACHIEVEMENT_ID_CCOUNT7"},
        {"target", 12000},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ccount8
            achiData["ccount8"] = new Hashtable(){
        {"gc_id", "ccount8"},
        {"gs_id", "ACHIEVEMENT_ID_CCOUNT8"},
        {"target", 20000},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ccount9
            achiData["ccount9"] = new Hashtable(){
        {"gc_id", "ccount9"},
        {"gs_id", "ACHIEVEMENT_ID_CCOUNT9"},
        {"target", 50000},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ccount10
            achiData["ccount10"] = new Hashtable(){
        {"gc_id", "ccount10"},
        {"gs_id", "ACHIEVEMENT_ID_CCOUNT10"},
        {"target", 100000},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ttime1
            achiData["ttime1"] = new Hashtable(){
        {"gc_id", "ttime1"},
        {"gs_id", "ACHIEVEMENT_ID_TTIME1"},
        {"target", 600},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ttime2
            achiData["ttime2"] = new Hashtable(){
        {"gc_id", "ttime2"},
        {"gs_id", "ACHIEVEMENT_ID_TTIME2"},
        {"target", 3600},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ttime3
            achiData["ttime3"] = new Hashtable(){
        {"gc_id", "ttime3"},
        {"gs_id", "ACHIEVEMENT_ID_TTIME3"},
        {"target", 7200},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ttime4
            achiData["ttime4"] = new Hashtable(){
        {"gc_id", "ttime4"},
        {"gs_id", "ACHIEVEMENT_ID_TTIME4"},
        {"target", 10800},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ttime5
            achiData["ttime5"] = new Hashtable(){
        {"gc_id", "ttime5"},
        {"gs_id", "ACHIEVEMENT_ID_TTIME5"},
        {"target", 14400},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ttime6
            achiData["ttime6"] = new Hashtable(){
        {"gc_id", "ttime6"},
        {"gs_id", "ACHIEVEMENT_ID_TTIME6"},
        {"target", 18000},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ttime7
            achiData["ttime7"] = new Hashtable(){
        {"gc_id", "ttime7"},
        {"gs_id", "ACHIEVEMENT_ID_TTIME7"},
        {"target", 43200},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ttime8
            achiData["ttime8"] = new Hashtable(){
        {"gc_id", "ttime8"},
        {"gs_id", "ACHIEVEMENT_ID_TTIME8"},
        {"target", 86400},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ttime9
            achiData["ttime9"] = new Hashtable(){
        {"gc_id", "ttime9"},
        {"gs_id", "ACHIEVEMENT_ID_TTIME9"},
        {"target", 129600},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //ttime10
            achiData["ttime10"] = new Hashtable(){
        {"gc_id", "ttime10"},
        {"gs_id", "ACHIEVEMENT_ID_TTIME10"},
        {"target", 172800},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //score1
            achiData["score1"] = new Hashtable(){
        {"gc_id", "score1"},
        {"gs_id", "ACHIEVEMENT_ID_SCORE1"},
        {"target", 1000},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //score2
            achiData["score2"] = new Hashtable(){
        {"gc_id", "score2"},
        {"gs_id", "ACHIEVEMENT_ID_SCORE2"},
        {"target", 2000},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //score3
            achiData["score3"] = new Hashtable(){
        {"gc_id", "score3"},
        {"gs_id", "ACHIEVEMENT_ID_SCORE3"},
        {"target", 3000},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //score4
            achiData["score4"] = new Hashtable(){
        {"gc_id", "score4"},
        {"gs_id", "ACHIEVEMENT_ID_SCORE4"},
        {"target", 4000},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //score5
            achiData["score5"] = new Hashtable(){
        {"gc_id", "score5"},
        {"gs_id", "ACHIEVEMENT_ID_SCORE5"},
        {"target", 5000},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //score6
            achiData["score6"] = new Hashtable(){
        {"gc_id", "score6"},
        {"gs_id", "ACHIEVEMENT_ID_SCORE6"},
        {"target", 6000},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //score7
            achiData["score7"] = new Hashtable(){
        {"gc_id", "score7"},
        {"gs_id", "ACHIEVEMENT_ID_SCORE7"},
        {"target", 7000},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //score8
            achiData["score8"] = new Hashtable(){
        {"gc_id", "score8"},
        {"gs_id", "ACHIEVEMENT_ID_SCORE8"},
        {"target", 8000},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //score9
            achiData["score9"] = new Hashtable(){
        {"gc_id", "score9"},
        {"gs_id", "ACHIEVEMENT_ID_SCORE9"},
        {"target", 9000},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //score10
            achiData["score10"] = new Hashtable(){
        {"gc_id", "score10"},
        {"gs_id", "ACHIEVEMENT_ID_SCORE10"},
        {"target", 10000},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //combo1
            achiData["combo1"] = new Hashtable(){
        {"gc_id", "combo1"},
        {"gs_id", "ACHIEVEMENT_ID_COMBO1"},
        {"target", 3},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //combo2
            achiData["combo2"] = new Hashtable(){
        {"gc_id", "combo2"},
        {"gs_id", "ACHIEVEMENT_ID_COMBO2"},
        {"target", 5},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //combo3
            achiData["combo3"] = new Hashtable(){
        {"gc_id", "combo3"},
        {"gs_id", "ACHIEVEMENT_ID_COMBO3"},
        {"target", 7},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //combo4
            achiData["combo4"] = new Hashtable(){
        {"gc_id", "combo4"},
        {"gs_id", "ACHIEVEMENT_ID_COMBO4"},
        {"target", 9},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //combo5
            achiData["combo5"] = new Hashtable(){
        {"gc_id", "combo5"},
        {"gs_id", "ACHIEVEMENT_ID_COMBO5"},
        {"target", 11},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //lv1
            achiData["lv1"] = new Hashtable(){
        {"gc_id", "lv1"},
        {"gs_id", "ACHIEVEMENT_ID_LV1"},
        {"target", 2},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //lv2
            achiData["lv2"] = new Hashtable(){
        {"gc_id", "lv2"},
        {"gs_id", "ACHIEVEMENT_ID_LV2"},
        {"target", 4},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //lv3
            achiData["lv3"] = new Hashtable(){
        {"gc_id", "lv3"},
        {"gs_id", "ACHIEVEMENT_ID_LV3"},
        {"target", 10},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //lv4
            achiData["lv4"] = new Hashtable(){
        {"gc_id", "lv4"},
        {"gs_id", "ACHIEVEMENT_ID_LV4"},
        {"target", 15},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //lv5
            achiData["lv5"] = new Hashtable(){
        {"gc_id", "lv5"},
        {"gs_id", "ACHIEVEMENT_ID_LV5"},
        {"target", 20},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //lv6
            achiData["lv6"] = new Hashtable(){
        {"gc_id", "lv6"},
        {"gs_id", "ACHIEVEMENT_ID_LV6"},
        {"target", 25},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //lv7
            achiData["lv7"] = new Hashtable(){
        {"gc_id", "lv7"},
        {"gs_id", "ACHIEVEMENT_ID_LV7"},
        {"target", 30},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //lv8
            achiData["lv8"] = new Hashtable(){
        {"gc_id", "lv8"},
        {"gs_id", "ACHIEVEMENT_ID_LV8"},
        {"target", 40},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //lv9
            achiData["lv9"] = new Hashtable(){
        {"gc_id", "lv9"},
        {"gs_id", "ACHIEVEMENT_ID_LV9"},
        {"target", 50},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            //lv10
            achiData["lv10"] = new Hashtable(){
        {"gc_id", "lv10"},
        {"gs_id", "ACHIEVEMENT_ID_LV10"},
        {"target", 60},
        {"cur", 0},
        {"gc_diff", 0},
        {"gs_diff", 0}
      };
            // Persists the fresh defaults at once, so the next launch takes the load path instead
            // of rebuilding.
            SaveData.setHash(ACHI_INFO, achiData);
            SaveData.save();
        } else {
            // Adopts the saved table as the live one; no entry is checked or merged with the
            // defaults.
            achiData = loadData;
        }
    }
}
