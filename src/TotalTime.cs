/*
 * Adds up play time in whole seconds across sessions and stores it through SaveData under "cc",
 * which relies on SaveData.init having created the table. pastTime marks the realtimeSinceStartup
 * value where the current span began. Each pause, quit or updateTime adds the elapsed span to
 * totalTime and saves. Start calls initTime, which refreshes the total and shows it as hh:mm:ss in
 * a text mesh named "showTxt" if that object exists.
 */
using UnityEngine;

public class TotalTime : MonoBehaviour
{
    int totalTime;
    int pastTime;

    public static TotalTime instance;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        instance.initTime();
    }

    void Update()
    {

    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            totalTime += (int)(Time.realtimeSinceStartup - pastTime);
            SaveData.setInt("cc", totalTime);
            SaveData.save();

            scheduleLocalNotification();

            Debug.LogError("game pause: " + totalTime);
        }
        else
        {
            // On resume the span restarts here, so the time spent paused is not added.
            pastTime = (int)Time.realtimeSinceStartup;
        }
    }

    void OnApplicationQuit()
    {
        totalTime += (int)(Time.realtimeSinceStartup - pastTime);
        SaveData.setInt("cc", totalTime);
        SaveData.save();

        Debug.LogError("game quit: " + totalTime);        
    }

    public void initTime()
    {
        updateTime();

        GameObject go = GameObject.Find("showTxt");
        if (go != null)
        {
            var txtMesh = go.GetComponent<tk2dTextMesh>();
            txtMesh.text = time;
            txtMesh.Commit();
        }
    }

    public void updateTime()
    {
        // The stored value is read again before the span is added. On the first call pastTime is
        // still 0, so the whole time since startup counts.
        totalTime = SaveData.getInt("cc");

        var cost = (int)(Time.realtimeSinceStartup - pastTime);
        totalTime += cost;
        // pastTime is truncated to whole seconds. At 12.7 s it becomes 12, so the next span starts
        // from 12.
        pastTime = (int)Time.realtimeSinceStartup;
        SaveData.setInt("cc", totalTime);
        SaveData.save();
    }

    public string time
    {
        get
        {
            return getTime(totalTime);
        }
    }

    public int secondTime
    {
        get
        {
            return totalTime;
        }
    }

    string getTime(int valueSec, bool isShowSec=true)
    {
        // For 3725 s, hour is 1, min is 125 / 60 = 2 and second is 5, which gives "01:02:05". A
        // total of 100 hours or more shows three hour digits.
        int hour = (int)(valueSec / 3600f);
        int min = (valueSec % 3600) / 60;
        int second = valueSec % 60;
        if (isShowSec)
        {
            return hour.ToString("00") + ":" + min.ToString("00") + ":" + second.ToString("00");
        }
        else
        {
            return hour.ToString("00") + ":" + min.ToString("00");
        }
    }

    void scheduleLocalNotification()
    {
    }
}
