// Stand-ins for the ad SDKs (Unity Ads, the AdMob wrapper `Advertisements`, Chartboost; none is served by a registry):
// no ad is fetched or drawn, each logs what it would show and calls back as the SDK does.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // Ready, and watched to the end, unless a test's own call sets otherwise.
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady()
        {
            return ready;
        }

        public static bool IsReady(string placementId)
        {
            return ready;
        }

        public static void Show()
        {
            Show("video", new ShowOptions());
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads: " + placementId + " shown, " + result);
            // The callback runs before Show returns; the Unity Ads SDK calls back only after the
            // ad closes.
            options.resultCallback?.Invoke(result);
        }
    }
}

// The AdMob wrapper; the consent is kept in PlayerPrefs, as on the device.
public class Advertisements
{
    public static readonly Advertisements Instance = new Advertisements();
    public bool debug;
    bool initialised;

    public bool UserConsentWasSet()
    {
        return PlayerPrefs.GetInt("UserConsent") != 0;
    }

    public void SetUserConsent(bool accept)
    {
        Debug.Log("AdMob: user consent " + accept);
        PlayerPrefs.SetInt("UserConsent", accept ? 1 : 2);
    }

    public void Initialize()
    {
        Debug.Log("AdMob: initialised");
        initialised = true;
    }

    public bool IsInterstitialAvailable()
    {
        return initialised;
    }

    public void ShowInterstitial(UnityAction interstitialClosed)
    {
        Debug.Log("AdMob: interstitial shown");
        interstitialClosed();
    }
}

namespace MobileAds
{
    public static class ScreenWriter
    {
        public static void Write(object message)
        {
            Console.WriteLine("Screen: " + message);
        }
    }
}

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public static class Chartboost
    {
        static bool autoCache;
        static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static void setAutoCacheAds(bool autoCacheAds)
        {
            autoCache = autoCacheAds;
        }

        public static void cacheInterstitial(CBLocation location)
        {
            Debug.Log("Chartboost: interstitial cached");
            cached.Add(location);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return cached.Contains(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            Debug.Log("Chartboost: interstitial shown");
            cached.Remove(location);
            if (autoCache)
            {
                cacheInterstitial(location);
            }
        }
    }
}
