/*
 * Drives the game the way the example start does, through Program.LoadScene and Program.Run, and
 * checks the outcome through the stubs: log lines from the ad stubs, GameObjects found by the
 * names Program.Wire gives them, DOTweenAnimation atEnd flags, and PlayerPrefs. The constructor
 * resets the static state that the engine and ad stubs keep, so the order of tests doesn't matter.
 * The assembly attribute runs tests one at a time because that state, and the console writer, is
 * shared by the whole process. Each command given through Run must find a component that answers
 * it, so a missing or renamed game method fails the test instead of being skipped.
 */
using System;
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a new run of the game: no saved prefs, ads ready, the log captured.
public class JobTests
{
    /// <summary>
    /// Receives all console output once the constructor redirects it. Debug.Log, ScreenWriter and
    /// the ad stubs all write through Console, so their lines land here.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public JobTests()
    {
        // Restart also destroys objects marked with DontDestroyOnLoad. A LoadScene alone would
        // keep the previous test's ad managers alive.
        Engine.Restart();
        PlayerPrefs.DeleteAll();
        // Time, Advertisement and Advertisements hold static values, so a previous test's pause,
        // ad result or debug flag would otherwise carry into this one.
        Time.timeScale = 1;
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        Advertisements.Instance.debug = false;
        Console.SetOut(log);
    }

    static PlayManager Play => PlayManager.instance;

    static void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            // Program.Run returns false when no component has a public method with that name and
            // argument count.
            Assert.True(Program.Run(command));
        }
    }

    /// <summary>
    /// First throws when no object has the name. Wire names an object after its field, with [i]
    /// appended for array fields.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.First(go => go.name == name);

    static bool Shown(string name) => Find(name).activeInHierarchy;

    /// <summary>
    /// Reads the first component. This holds for objects made by Wire, which adds exactly one
    /// component to each object it creates.
    /// </summary>
    static bool AtEnd(string name) => ((DOTweenAnimation)Find(name).components[0]).atEnd;

    [Fact]
    public void AdsStartUp_SetsConsentInitialisesAndCaches()
    {
        // LoadScene ends with one Engine.Step, so the Awake and Start work of the new components
        // is done before the log is read.
        Program.LoadScene("Home");
        Assert.Contains("AdMob: user consent False", log.ToString());
        Assert.Contains("AdMob: initialised", log.ToString());
        Assert.Contains("Chartboost: interstitial cached", log.ToString());
    }

    [Fact]
    public void AdsStartUp_ConsentAlreadySetIsNotSetAgain()
    {
        // Stores 2 under UserConsent beforehand, so UserConsentWasSet is true. The one consent
        // line in the log then comes from this call alone.
        Advertisements.Instance.SetUserConsent(false);
        Program.LoadScene("Home");
        // Splitting on newlines counts log lines, so a second consent call at startup would make
        // this fail.
        Assert.Single(log.ToString().Split('\n'), line => line.Contains("user consent"));
        Assert.Contains("AdMob: initialised", log.ToString());
    }

    [Fact]
    public void SecondScene_KeepsTheFirstAdManagersAndHidesTheSplash()
    {
        Program.LoadScene("Home");
        var admob = Admob_Consent._Instance;
        var chart = chart_Ads.chart_AdsInstance;
        // The second load wires another Admob_Consent and chart_Ads. The asserts require those to
        // go, leaving the first pair, which survived the load.
        Program.LoadScene("garage");
        Assert.Same(admob, Admob_Consent._Instance);
        Assert.Same(chart, chart_Ads.chart_AdsInstance);
        Assert.Single(Engine.objects, go => go.name == "Admob_Consent");
        Assert.Single(Engine.objects, go => go.name == "chart_Ads");
        Assert.False(Shown("splashScreen"));
        Assert.False(AtEnd("start_popup"));
    }

    [Fact]
    public void Interstitials_ShowAdMobAndChartboost()
    {
        Program.LoadScene("Home");
        // With debug on, the closing of the interstitial is expected to be reported on screen
        // through ScreenWriter, which prefixes "Screen: ".
        Advertisements.Instance.debug = true;
        Run("showAds", "ShowAds");
        Assert.Contains("AdMob: interstitial shown", log.ToString());
        Assert.Contains("Screen: Interstitial closed -> Resume Game", log.ToString());
        Assert.Contains("Chartboost: interstitial shown", log.ToString());
    }

    [Fact]
    public void PurchaseFlags_ShowNoAds()
    {
        // The flags are set before the load so the startup already sees them.
        PlayerPrefs.SetInt("AdRemove", 1);
        PlayerPrefs.SetInt("OfferPromp", 1);
        PlayerPrefs.SetInt("NoAds", 1);
        Program.LoadScene("Home");
        Run("showAds", "ShowAds", "SkipableVideo", "FreeCashMenu");
        // The leading space matches each ad stub's message: the Unity Ads, AdMob and Chartboost
        // lines all contain " shown".
        Assert.DoesNotContain(" shown", log.ToString());
        Assert.False(Play.AdAvailable);
    }

    [Fact]
    public void StartupOffer_PlaysOnFirstStartAndYesSureTakesIt()
    {
        Program.LoadScene("Home");
        Assert.True(AtEnd("start_popup"));
        Run("Nothanks");
        Assert.False(AtEnd("start_popup"));
        Assert.Equal(0, PlayerPrefs.GetInt("startupoffer"));
        Run("Yes_sure");
        Assert.Equal(1, PlayerPrefs.GetInt("startupoffer"));
    }

    [Fact]
    public void Splash_OffAfterOneSecondWithAnAdReadyElseAfterTen()
    {
        Program.LoadScene("Home");
        // Frames are 0.02 s, so 0.9 s is 45 steps. Counting the load frame, the splash is still
        // shown at 0.92 s and gone by 1.12 s.
        Run("0.9");
        Assert.True(Shown("splashScreen"));
        Run("0.2");
        Assert.False(Shown("splashScreen"));
        Find("splashScreen").SetActive(true);
        // Run time is now 0.02 + 0.9 + 0.2 + 8.8 = 9.92 s with the splash shown, and 0.2 s more
        // hides it, so the second hide falls near ten seconds from the load.
        Run("8.8");
        Assert.True(Shown("splashScreen"));
        Run("0.2");
        Assert.False(Shown("splashScreen"));
    }

    [Fact]
    public void RewardedVideo_PaysAndShowsGold()
    {
        Program.LoadScene("Home");
        // The argument 1 goes through Convert.ChangeType into the method's parameter type. The
        // payout is read back from MyMoney and from GoldText.
        Run("buttonIndexShow:1", "ShowRewardedAd", "ContinueLevel:true");
        Assert.Equal(500, PlayerPrefs.GetInt("MyMoney"));
        Assert.Equal("500", Play.GoldText.text);
        Assert.True(Play.AdAvailable);
        Assert.True(UnityAdsExample.iscontinueads);
    }

    [Fact]
    public void RewardedVideo_PaysByStartupOfferThenButtonIndex()
    {
        Program.LoadScene("PlayOne");
        // After Yes_sure, reward index 0 pays 500. FreeCashMenu adds 200 (700), index 4 adds 300
        // (1000) and doubles the drop reward that Program set from 300 to 600.
        Run("Yes_sure", "buttonIndexShow:0", "ShowRewardedAd");
        Assert.Equal(500, PlayerPrefs.GetInt("MyMoney"));
        Run("FreeCashMenu");
        Assert.Equal(700, PlayerPrefs.GetInt("MyMoney"));
        // Starting from 0 shows that the index 2 reward restores timeScale to 1, besides setting
        // the goods slider to 50 and showing PlayPanel.
        Time.timeScale = 0;
        Run("buttonIndexShow:2", "ShowRewardedAd");
        Assert.Equal(50, Play.GoodsDamageSlider.value);
        Assert.True(Shown("PlayPanel"));
        Assert.Equal(1, Time.timeScale);
        Run("buttonIndexShow:4", "ShowRewardedAd");
        Assert.Equal(1000, PlayerPrefs.GetInt("MyMoney"));
        Assert.Equal(600, NewDropPoint.instance._toRb._rewards);
        Assert.Equal("1000", Play.GoldText.text);
    }

    [Fact]
    public void RewardedVideo_SkippedFailedOrNotReadyPaysNothing()
    {
        Program.LoadScene("Home");
        Run("buttonIndexShow:1");
        // The stub passes this result straight to the callback, so the same call runs the skipped
        // branch and then the failed one.
        Advertisement.result = ShowResult.Skipped;
        Run("ShowRewardedAd");
        Advertisement.result = ShowResult.Failed;
        Run("ShowRewardedAd");
        Assert.Contains("skipped before reaching the end", log.ToString());
        Assert.Contains("failed to be shown", log.ToString());
        Advertisement.ready = false;
        // With no ad ready, nothing is shown and AdAvailable ends false. None of the three
        // attempts pays.
        Run("ShowRewardedAd");
        Assert.False(Play.AdAvailable);
        Assert.Equal(0, PlayerPrefs.GetInt("MyMoney"));
    }

    [Fact]
    public void RewardedVideo_OneMoreMinuteCountsDownAndStops()
    {
        Program.LoadScene("PlayOne");
        // About 30.02 s of frames pass after the reward (its own frame plus 1500), leaving 1
        // minute and just under 30 seconds.
        Run("buttonIndexShow:3", "ShowRewardedAd", "30");
        Assert.True(TImerScript.instance.startCounter);
        Assert.Equal(1, TImerScript.instance.minutes);
        Assert.InRange(TImerScript.instance.seconds, 29.9f, 30f);
        // 89 more seconds leave under a second on the last minute. Two more reach zero, where
        // TImerScript sets seconds to 0 and stops.
        Run("89");
        Assert.Equal(0, TImerScript.instance.minutes);
        Run("2");
        Assert.False(TImerScript.instance.startCounter);
        Assert.Equal(0, TImerScript.instance.seconds);
    }

    [Fact]
    public void SkippableVideo_Shows()
    {
        Program.LoadScene("Home");
        Run("SkipableVideo");
        // The expected line is what the Unity Ads stub logs for the placement "video".
        Assert.Contains("Unity Ads: video shown", log.ToString());
        Assert.True(Play.AdAvailable);
    }

    [Fact]
    public void HomePage_StartsShownAndPageToHomeHidesIt()
    {
        Program.LoadScene("garage");
        Assert.True(AtEnd("HomePage"));
        Assert.Equal(0, UIAnimation.instance.screenNum);
        // PageToHome plays the HomePage tween back and hides FadePanel, whose hasOnComplete
        // Program set at load.
        Run("PageToHome");
        Assert.False(AtEnd("HomePage"));
        Assert.False(Shown("FadePanel"));
        // InfoActive toggles: the first call shows InfoPanel and plays its tween, the second hides
        // it.
        Run("InfoActive");
        Assert.True(AtEnd("InfoPanel"));
        Assert.True(Play.InfoPanel.activeInHierarchy);
        Run("InfoActive");
        Assert.False(Play.InfoPanel.activeInHierarchy);
    }

    [Fact]
    public void Store_OpensAndGoesBack()
    {
        Program.LoadScene("garage");
        Run("GarageToStore");
        Assert.True(Shown("StorePanel"));
        Assert.True(AtEnd("Store"));
        Assert.False(AtEnd("HomePage"));
        Assert.Equal(1, UIAnimation.instance.screenNum);
        Run("StoreToGarage");
        // In garage, StoreToGarage shows Panels[0]. The theory below expects 16 for Home and 1 for
        // PlayOne.
        Assert.True(Shown("Panels[0]"));
        Assert.True(AtEnd("HomePage"));
        Assert.False(Shown("FadeSettingPanel"));
        Assert.Equal(0, UIAnimation.instance.screenNum);
    }

    [Theory]
    [InlineData("Home", 16)]
    [InlineData("PlayOne", 1)]
    public void StoreToGarage_ShowsTheScenesPanel(string scene, int panel)
    {
        Program.LoadScene(scene);
        Assert.True(AtEnd("HomePage"));
        Run("StoreToGarage");
        // Exactly one Panels entry must be active. Wire creates all 17 hidden, and PanelSettings
        // shows only the one at its index.
        Assert.Equal(new[] { "Panels[" + panel + "]" }, Engine.objects.Where(go => go.name.StartsWith("Panels") && go.activeInHierarchy).Select(go => go.name));
    }

    [Fact]
    public void Settings_PauseTheGameAndResume()
    {
        Program.LoadScene("PlayOne");
        // MiniMap starts hidden from Wire, and this call with false leaves it shown.
        Run("miniMapActive:false");
        Assert.True(Shown("MiniMap"));
        Run("GarageToSettings");
        Assert.True(Shown("SettingPanel"));
        Assert.True(Shown("PausePanel"));
        Assert.False(Shown("MiniMap"));
        Assert.True(Play.PauseGame);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(2, UIAnimation.instance.screenNum);
        Run("SettingsToGarage");
        Assert.False(Shown("PausePanel"));
        Assert.True(Shown("MiniMap"));
        Assert.False(Play.PauseGame);
        Assert.Equal(1, Time.timeScale);
        // The DOTween stub never fires completion callbacks, so the test calls OnCompletePause
        // itself and checks that it brings timeScale back to 1.
        UIAnimation.instance.SettingsPage[0].hasOnComplete = true;
        Run("GarageToSettings");
        Assert.Equal(0, Time.timeScale);
        Run("OnCompletePause");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CityMap_OpensAndGoesBackWithAnAd()
    {
        Program.LoadScene("garage");
        Run("GarageToCityMap");
        Assert.True(Shown("CityMapPanel"));
        Assert.True(AtEnd("CityMap"));
        Assert.Equal(3, UIAnimation.instance.screenNum);
        Run("MapToGarage");
        Assert.False(Shown("CityMapPanel"));
        Assert.False(AtEnd("CityMap"));
        // The second way back, CityMapToGarage, also shows a Chartboost interstitial and returns
        // to the home page with screenNum 0.
        Run("GarageToCityMap", "CityMapToGarage");
        Assert.Contains("Chartboost: interstitial shown", log.ToString());
        Assert.False(Shown("CityMapPanel"));
        Assert.True(AtEnd("HomePage"));
        Assert.Equal(0, UIAnimation.instance.screenNum);
    }

    [Fact]
    public void JobPage_OpensAndGoesBackToDriving()
    {
        Program.LoadScene("PlayOne");
        // Set before opening, so JobPageToGame runs with the job tween marked as having a
        // completion callback.
        UIAnimation.instance.JobPage[0].hasOnComplete = true;
        Run("GameToJobPage");
        Assert.True(Shown("JobPanel"));
        Assert.True(AtEnd("JobPage"));
        Assert.Equal(4, UIAnimation.instance.screenNum);
        Run("JobPageToGame");
        Assert.False(Shown("JobPanel"));
        Assert.True(Shown("PlayPanel"));
        Assert.True(Shown("MinMapObj"));
        Assert.False(Play.SteeringGet);
        Assert.Equal(0, UIAnimation.instance.screenNum);
    }

    [Fact]
    public void JobComplete_ShowsAnAdAndGoesBackToDriving()
    {
        Program.LoadScene("PlayOne");
        Run("CompleteJob");
        Assert.Contains("Chartboost: interstitial shown", log.ToString());
        Assert.True(Shown("CompletePanel"));
        Assert.True(AtEnd("JobCompletePage"));
        Assert.Equal(5, UIAnimation.instance.screenNum);
        Run("CompleteToGame");
        Assert.False(Shown("CompletePanel"));
        Assert.True(Shown("PlayPanel"));
        Assert.Equal(0, UIAnimation.instance.screenNum);
    }

    [Fact]
    public void ControlsSet_GivesSteeringBackToDriving()
    {
        // With ControlsSet on, going back to driving gives steering (SteeringGet true), and
        // completing a job takes it away.
        PlayerPrefs.SetInt("ControlsSet", 1);
        Program.LoadScene("PlayOne");
        Run("JobPageToGame");
        Assert.True(Play.SteeringGet);
        Run("CompleteJob");
        Assert.False(Play.SteeringGet);
        Run("CompleteToGame");
        Assert.True(Play.SteeringGet);
    }

    [Fact]
    public void Escape_OpensTheExitMenuAndExitShowsAnAd()
    {
        // Set beforehand so the Escape path can be seen clearing Start_popup to 0.
        PlayerPrefs.SetInt("Start_popup", 1);
        Program.LoadScene("Home");
        // The Escape command holds the key for one frame only, so exactly one Update sees
        // GetKey(Escape) as true.
        Run("Escape");
        Assert.True(Shown("ExitPanel"));
        Assert.True(AtEnd("ExitMenu"));
        Assert.Equal(0, PlayerPrefs.GetInt("Start_popup"));
        Assert.Equal(1, Time.timeScale);
        Run("ExitOnButton");
        Assert.Contains("AdMob: interstitial shown", log.ToString());
        // Exactly one of the three background images is shown afterwards. Shown serves as the
        // predicate.
        Assert.Single(new[] { "BgImg1", "BgImg2", "BgImg3" }, Shown);
    }

    [Fact]
    public void Escape_InPlayOneOpensTheSettingsAndPauses()
    {
        Program.LoadScene("PlayOne");
        // In PlayOne the same key opens the settings and pauses, instead of the exit menu.
        Run("Escape");
        Assert.True(Shown("SettingPanel"));
        Assert.True(Shown("PausePanel"));
        Assert.False(Shown("ExitPanel"));
        Assert.Equal(0, Time.timeScale);
    }
}
