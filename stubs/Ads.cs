// Stand-ins for the ad services, which are not rebuilt here: Chartboost interstitials (one cached
// ad per location) and the AdMob banner. Each call is logged.
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public class Chartboost : MonoBehaviour
    {
        static readonly HashSet<string> cached = new HashSet<string>();

        static void Log(string text) { Engine.Print("[chartboost] " + text); }

        public static void setShouldRequestInterstitialsInFirstSession(bool value) { Log("request interstitials in first session: " + value); }

        public static void cacheInterstitial(CBLocation location)
        {
            // Marks the location as cached at once; the real SDK fetches the ad over the network
            // and reports the cache later.
            cached.Add(location.ToString());
            Log("interstitial cached at " + location);
        }

        public static bool hasInterstitial(CBLocation location) { return cached.Contains(location.ToString()); }

        public static void showInterstitial(CBLocation location)
        {
            cached.Remove(location.ToString());
            Log("interstitial shown at " + location);
        }
    }
}

public class AdMobManager
{
    static AdMobManager _instance;
    public static AdMobManager instance { get { return _instance ?? (_instance = new AdMobManager()); } }
    public void show() { Engine.Print("[admob] banner shown"); }
    public void hide() { Engine.Print("[admob] banner hidden"); }
}
