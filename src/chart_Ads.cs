/*
 * Keeps one object alive across scenes that caches and shows Chartboost interstitials at the
 * default location. Awake keeps the first instance and destroys later copies. Start turns on auto
 * caching and requests a first ad.
 */
using UnityEngine;
using ChartboostSDK;

public class chart_Ads : MonoBehaviour
{
    public static chart_Ads chart_AdsInstance;
    public bool debugOn;
    private void Awake()
    {
        if (chart_AdsInstance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            chart_AdsInstance = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        Chartboost.setAutoCacheAds(true);
        Chartboost.cacheInterstitial(CBLocation.Default);
    }
    public void ShowAds()
    {
        // An OfferPromp value of 1 turns off these interstitials. Any other value, including an
        // unset key, lets them show.
        if (PlayerPrefs.GetInt("OfferPromp") != 1)
        {
            try
            {
                if (debugOn) { print("chartboost"); }
                if (Chartboost.hasInterstitial(CBLocation.Default))
                {
                    Chartboost.showInterstitial(CBLocation.Default);
                }
                else
                {
                    // When no ad is cached, this call only requests one, so nothing shows until
                    // ShowAds runs again.
                    Chartboost.cacheInterstitial(CBLocation.Default);
                }
            }
            catch (System.Exception e)
            {

                Debug.Log("log " + e);
            }
        }
    }
}
