// Stand-in for the DataEye analytics SDK, an outside service not rebuilt here: each call is
// logged as one line with its values.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DCAgent
{
    static readonly DCAgent agent = new DCAgent();
    internal static void Log(string text) { Engine.Print("[dataeye] " + text); }
    public static void setReportMode(DCReportMode mode) { Log("report mode " + mode); }
    public static DCAgent getInstance() { return agent; }
    public void initWithAppIdAndChannelId(string appId, string channelId) { Log("init " + appId + " " + channelId); }
}

public class DCAccount
{
    public static void setLevel(int level) { DCAgent.Log("account level " + level); }
}

public class DCLevels
{
    public static void begin(string levelId) { DCAgent.Log("level begin " + levelId); }
    public static void complete(string levelId) { DCAgent.Log("level complete " + levelId); }
    public static void fail(string levelId, string reason) { DCAgent.Log("level fail " + levelId + " " + reason); }
}

public class DCEvent
{
    public static void onEvent(string eventId) { DCAgent.Log("event " + eventId); }
    public static void onEvent(string eventId, Dictionary<string, string> values)
    {
        DCAgent.Log("event " + eventId + " " + string.Join(" ", values.Select(p => p.Key + "=" + p.Value)));
    }
}
