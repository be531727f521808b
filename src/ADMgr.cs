/*
 * Routes ad calls through a lazily created singleton component: banner show and hide go to
 * AdMobManager's shared instance, interstitials to Chartboost's default location.
 */
using UnityEngine;
using ChartboostSDK;

public class ADMgr : MonoBehaviour
{
    private static ADMgr _instance;

    public static ADMgr instance
    {
        get
        {
            if (_instance == null)
            {
                // On first access, creates a new GameObject carrying this component and keeps it
                // as the shared instance.
                _instance = new GameObject("ADMgr").AddComponent<ADMgr>();
            }
            return _instance;
        }
    }

    public void showBanner()
    {
        AdMobManager.instance.show();
    }

    public void hideBanner()
    {
        AdMobManager.instance.hide();
    }

    public bool hasInterstitial()
    {
        return Chartboost.hasInterstitial(CBLocation.Default);
    }
    public void showInterstitial()
    {
        // Shows only an already cached interstitial; otherwise it just logs and shows nothing.
        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
        else
        {
            Debug.Log("not have cached interstitial AD");
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
