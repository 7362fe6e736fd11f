/*
 * Keeps one object alive across scenes that sets up an advertising service and shows an
 * interstitial when asked. Awake keeps the first instance and destroys later copies. Start
 * initializes the service, first recording consent as false if none was ever set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Advertisements;

public class Admob_Consent : MonoBehaviour
{
    public static Admob_Consent _Instance;
    /// <summary>
    /// StartPromp reads and sets this so the startup popup plays only once while this object lives.
    /// </summary>
    public bool startupAdShown;

    private void Awake()
    {
        startupAdShown = false;
        // The first instance wins, so _Instance always points at the object kept by
        // DontDestroyOnLoad.
        if (_Instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            _Instance = this;
        }
    }

    private void Start()
    {
        if (Advertisements.Instance.UserConsentWasSet())
        {
            Advertisements.Instance.Initialize();
        }
        else
        {
            // With no stored choice, consent is set to false before initializing.
            Advertisements.Instance.SetUserConsent(false);
            Advertisements.Instance.Initialize();
        }
    }
    public void showAds()
    {
        try
        {
            // An unset AdRemove key reads as 0, so ads show by default.
            if (PlayerPrefs.GetInt("AdRemove") != 1)
            {
                print("Admob Call....");
                if (Advertisements.Instance.IsInterstitialAvailable())
                {
                    // InterstitialClosed runs as the callback once the ad is closed.
                    Advertisements.Instance.ShowInterstitial(InterstitialClosed);
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("log " + e);
        }

    }
    //Callback method for Interstitial closed
    private void InterstitialClosed()
    {
        if (Advertisements.Instance.debug)
        {
            Debug.Log("Interstitial closed -> Resume Game ");
            MobileAds.ScreenWriter.Write("Interstitial closed -> Resume Game ");
        }
    }
}
