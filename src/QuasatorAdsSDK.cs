/*
 * Static bridge that forwards ad and points requests to the current Android activity through
 * Unity's JNI wrappers. init fetches the activity once into mJo, and every other method calls the
 * same-named Java method on it. On other platforms each method does nothing, so on Android init
 * must run first.
 */
using UnityEngine;


/// <summary>
/// 广告SDK调用接口，方法说明请参照SsjjAdSDK.java
/// </summary>
public class QuasatorAdsSDK
{
    /// <summary>
    /// Handle to the UnityPlayer Java class, kept only to read its currentActivity static.
    /// </summary>
    private static AndroidJavaClass mJc;

    private static AndroidJavaObject mJo;

    public static void init()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            mJc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // The activity is read once here, so later calls keep going to this stored object.
            mJo = mJc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    public static void showBanner(bool isTop)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The bool must match a Java method taking a boolean, or the JNI lookup fails.
            mJo.Call("showBanner", isTop);
        }
    }

    public static void hideBanner()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            mJo.Call("hideBanner");
        }
    }

    public static void showPauseScreen()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            mJo.Call("showPauseScreen");
        }
    }

    public static void showFullScreen()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            mJo.Call("showFullScreen");
        }
    }

    public static void showExitScreen()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            mJo.Call("showExitScreen");
        }
    }

    public static void clearAdCache()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            mJo.Call("clearAdCache");
        }
    }

    public static void showOffers()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            mJo.Call("showOffers");
        }
    }

    public static void hideOffers()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            mJo.Call("hideOffers");
        }
    }

    public static void spendPoints(int points)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // points crosses as a Java int, so the activity needs a spendPoints method taking an
            // int.
            mJo.Call("spendPoints", points);
        }
    }

    public static void queryPoints()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            mJo.Call("queryPoints");
        }
    }
}
