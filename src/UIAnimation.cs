/*
 * Moves between menu screens by playing groups of DOTween animations forward or backward and
 * turning on panels held by PlayManager.instance. Several transitions first call DoReset, which
 * rewinds every screen group. They then play the outgoing group backwards, show a fade panel and
 * play the incoming group forward. Each one records where it ended in screenNum. Behavior branches
 * on the active scene name (Home, garage, PlayOne), and in PlayOne the settings screen pauses the
 * game through Time.timeScale. Escape and the exit button both open the exit menu, and some
 * transitions show an interstitial through Admob_Consent or chart_Ads.
 */
using UnityEngine;
using DG.Tweening;

public class UIAnimation : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no duplicate check, so the last UIAnimation to wake is the one other
    /// scripts reach.
    /// </summary>
    public static UIAnimation instance;
    [Header("Fade-Panel")]
    public DOTweenAnimation FadePanel;
    public DOTweenAnimation FadePanelReverce;
    [Header("Store")]
    public DOTweenAnimation[] Store;
    [Header("HomePanel")]
    public DOTweenAnimation[] HomePage;
    public DOTweenAnimation InfoPanel;
    [Header("Settings")]
    public DOTweenAnimation[] SettingsPage;
    public DOTweenAnimation FadeSettingPanel;
    [Header("CityMap")]
    public DOTweenAnimation[] CityMap;
    [Header("JobPage")]
    public DOTweenAnimation[] JobPage;
    [Header("JobCompletePage")]
    public DOTweenAnimation[] JobCompletePage;

    //Exit Panel
    public DOTweenAnimation[] ExitMenu;

    /// <summary>
    /// Written by each transition: 0 home or game, 1 store, 2 settings, 3 city map, 4 job page, 5
    /// job complete. This class never reads it.
    /// </summary>
    public int screenNum;

    public bool AdmoveRemove = true;
    bool ExitActive;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        FadePanel.DOPlayForward();
        // In each of the three named scenes the home group also plays in at start. Other scenes
        // only get the fade.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlayOne")
        {
            HomeToPage();
        }
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "garage")
        {
            HomeToPage();
        }
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Home")
        {
            HomeToPage();
        }
    }
    /// <summary>
    /// Holds the background choice made in ExitOnButton: 1, 2 or 3.
    /// </summary>
    int rang;
    void LateUpdate()
    {
        // GetKey is true on every frame the key is held. Once the non-PlayOne branch has opened
        // ExitPanel, the first check stops the block from running again.
        if (!PlayManager.instance.ExitPanel.activeInHierarchy && Input.GetKey(KeyCode.Escape))
        {
            PlayerPrefs.SetInt("Start_popup", 0);
            // In PlayOne, Escape opens the settings screen, which pauses, instead of the exit
            // panel, unless settings is already open.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlayOne")
            {
                if (!PlayManager.instance.SettingPanel.activeInHierarchy)
                {
                    DoReset();
                    GarageToSettings();
                }
            }
            else
            {
                DoReset();

                if (!PlayManager.instance.ExitPanel.activeInHierarchy)
                {
                    PlayManager.instance.ExitPanel.SetActive(true);
                }
            }

            FadeSettingPanel.gameObject.SetActive(true);
            FadeSettingPanel.DOPlayForward();

            foreach (var item in ExitMenu)
            {
                if (!item.gameObject.activeInHierarchy)
                {
                    item.gameObject.SetActive(true);
                }
                item.DOPlayForward();
            }

            // The flag is read right after the fade starts, so in PlayOne the pause takes effect
            // on this same frame whenever the flag is set.
            if (FadeSettingPanel.hasOnComplete)
            {
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlayOne")
                {
                    Time.timeScale = 0;
                    Debug.Log("unknown read");
                }
            }
        }
    }
    public GameObject BgImg1, BgImg2, BgImg3;
    public void ExitOnButton()
    {
        Admob_Consent._Instance.showAds();
        // Integer Random.Range leaves out the upper bound, so rang is 1, 2 or 3. Exactly one
        // background ends active; for example, 2 shows BgImg2 and hides the other two.
        rang = Random.Range(1, 4);
        print("rang" + rang);
        if (rang == 1)
        {
            BgImg1.SetActive(true);
            BgImg2.SetActive(false);
            BgImg3.SetActive(false);
        }
        if (rang == 2)
        {
            BgImg2.SetActive(true);
            BgImg1.SetActive(false);
            BgImg3.SetActive(false);
        }
        if (rang == 3)
        {
            BgImg3.SetActive(true);
            BgImg1.SetActive(false);
            BgImg2.SetActive(false);
        }
        // Both branches reset the screens and open the exit panel, so the result is the same in
        // every scene.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Home")
        {
            DoReset();
            if (!PlayManager.instance.ExitPanel.activeInHierarchy)
            {
                PlayManager.instance.ExitPanel.SetActive(true);
            }
        }
        else
        {
            DoReset();

            if (!PlayManager.instance.ExitPanel.activeInHierarchy)
            {
                PlayManager.instance.ExitPanel.SetActive(true);
            }
        }

        FadeSettingPanel.gameObject.SetActive(true);
        FadeSettingPanel.DOPlayForward();

        foreach (var item in ExitMenu)
        {
            if (!item.gameObject.activeInHierarchy)
            {
                item.gameObject.SetActive(true);
            }
            item.DOPlayForward();
        }

        if (FadeSettingPanel.hasOnComplete)
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlayOne")
            {
                Time.timeScale = 0;
                Debug.Log("unknown read");
            }
        }

    }

    public void DoReset()
    {
        // Calls PanelSettings with 25 before any rewinding. StoreToGarage later replaces this with
        // a per-scene value.
        PlayManager.instance.PanelSettings(25);

        // DORestart(false) returns each group to its start pose. ExitMenu, InfoPanel and the two
        // fade panels are not touched here.
        foreach (var item in HomePage)
        {
            item.DORestart(false);
        }
        foreach (var item in Store)
        {
            item.DORestart(false);
        }
        foreach (var item in SettingsPage)
        {
            item.DORestart(false);
        }
        foreach (var item in CityMap)
        {
            item.DORestart(false);
        }
        foreach (var item in JobPage)
        {
            item.DORestart(false);
        }
        foreach (var item in JobCompletePage)
        {
            item.DORestart(false);
        }
    }

    public void GarageToStore()
    {
        DoReset();

        PlayManager.instance.PanelSettings(25);

        foreach (var item in HomePage)
        {
            // The home group plays out only in garage or Home. In PlayOne it stays in the state
            // DoReset left it.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "garage")
            {
                item.DOPlayBackwards();
            }
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Home")
            {
                item.DOPlayBackwards();
            }

        }

        FadeSettingPanel.gameObject.SetActive(true);
        FadeSettingPanel.DOPlayForward();

        if (!PlayManager.instance.StorePanel.activeInHierarchy)
        {
            PlayManager.instance.StorePanel.SetActive(true);
        }
        // Store items are turned on in every scene but animate in only in garage or Home.
        foreach (var item in Store)
        {
            if (!item.gameObject.activeInHierarchy)
            {
                item.gameObject.SetActive(true);
            }
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "garage")
            {
                item.DOPlayForward();
            }
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Home")
            {
                item.DOPlayForward();
            }
        }
        screenNum = 1;
    }
    public void StoreToGarage()
    {
        DoReset();

        PlayManager.instance.PanelSettings(25);
        // The Store group plays forward here in each of the three scenes, starting from the pose
        // DoReset just restored.
        foreach (var item in Store)
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "garage")
            {
                item.DOPlayForward();
            }
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Home")
            {
                item.DOPlayForward();
            }
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlayOne")
            {
                item.DOPlayForward();
            }
        }

        FadeSettingPanel.DOPlayBackwards();


        if (FadeSettingPanel.hasOnComplete)
        {
            FadeSettingPanel.gameObject.SetActive(false);
        }
        // Each named scene gets its own PanelSettings value. Any other scene keeps the 25 set
        // above.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "garage")
        {
            PlayManager.instance.PanelSettings(0);
        }
        else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Home")
        {
            PlayManager.instance.PanelSettings(16);
        }
        else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlayOne")
        {
            PlayManager.instance.PanelSettings(1);
        }

        foreach (var item in HomePage)
        {
            if (!item.gameObject.activeInHierarchy)
            {
                item.gameObject.SetActive(true);
            }
            item.DOPlayForward();
        }
        screenNum = 0;
    }

    public void HomeToPage()
    {
        // Unlike the other transitions, this skips DoReset and only restarts and replays the home
        // group.
        screenNum = 0;
        foreach (var item in HomePage)
        {
            item.DORestart(false);
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "garage")
            {
                item.DOPlayForward();
            }
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Home")
            {
                item.DOPlayForward();
            }
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlayOne")
            {
                item.DOPlayForward();
            }
        }

    }

    /// <summary>
    /// Plays the home group backwards from its reset pose and reverses the main fade.
    /// </summary>
    public void PageToHome()
    {
        DoReset();
        foreach (var item in HomePage)
        {
            if (!item.gameObject.activeInHierarchy)
            {
                item.gameObject.SetActive(true);
            }
            item.DOPlayBackwards();
        }

        FadePanel.gameObject.SetActive(true);
        FadePanel.DOPlayBackwards();

        // When the flag is set, the fade panel is hidden at once, without waiting for the reverse
        // to finish.
        if (FadePanel.hasOnComplete)
        {
            FadePanel.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// The first branch toggles the info panel. The block under hasOnComplete re-applies whatever
    /// state the panel already has, so the toggle decides the result.
    /// </summary>
    public void InfoActive()
    {
        if (PlayManager.instance.InfoPanel.activeInHierarchy)
        {
            PlayManager.instance.InfoPanel.SetActive(false);
        }
        else
        {
            PlayManager.instance.InfoPanel.SetActive(true);
        }

        InfoPanel.DOPlayForward();

        if (InfoPanel.hasOnComplete)
        {
            if (PlayManager.instance.InfoPanel.activeInHierarchy)
            {
                PlayManager.instance.InfoPanel.SetActive(true);
            }
            else
            {
                PlayManager.instance.InfoPanel.SetActive(false);
            }
        }


    }

    /// <summary>
    /// Opens settings from any screen: it sets PauseGame, hides and reverses the home group, then
    /// shows the fade and the settings group.
    /// </summary>
    public void GarageToSettings()
    {
        DoReset();
        PlayManager.instance.PauseGame = true;

        foreach (var item in HomePage)
        {
            if (item.gameObject.activeInHierarchy)
            {
                item.gameObject.SetActive(false);
            }
            item.DOPlayBackwards();
        }

        FadeSettingPanel.gameObject.SetActive(true);
        FadeSettingPanel.DOPlayForward();

        if (!PlayManager.instance.SettingPanel.activeInHierarchy)
        {
            PlayManager.instance.SettingPanel.SetActive(true);

            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlayOne")
            {
                PlayManager.instance.PausePanel.SetActive(true);
                // miniMapActive takes the reverse sense, so passing true hides the mini map.
                miniMapActive(true);
            }
        }
        foreach (var item in SettingsPage)
        {
            item.DOPlayForward();
            if (!item.gameObject.activeInHierarchy)
            {
                item.gameObject.SetActive(true);
            }
            // In PlayOne, with the flag set, each settings item sets timeScale to 0 and hides the
            // mini map.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlayOne" && item.hasOnComplete)
            {
                Debug.Log("Done Pause");
                Time.timeScale = 0;
                PlayManager.instance.MiniMap.SetActive(false);
            }
        }
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlayOne")
        {
            PlayManager.instance.SettingBack.SetActive(false);
        }
        screenNum = 2;
        // Entering with timeScale 1 always ends paused. Either the loop above already set 0, or
        // OnCompletePause flips 1 to 0, which also pauses Home and garage.
        if (Time.timeScale != 0)
        {
            OnCompletePause();
        }

    }

    /// <summary>
    /// Resumes play before the reverse animations start. No DoReset runs here, so other groups keep
    /// their current poses.
    /// </summary>
    public void SettingsToGarage()
    {

        PlayManager.instance.PauseGame = false;
        Time.timeScale = 1;

        foreach (var item in SettingsPage)
        {

            item.DOPlayBackwards();
        }

        FadeSettingPanel.DOPlayBackwards();

        // In PlayOne the fade is hidden at once and miniMapActive(false) shows the mini map again.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlayOne")
        {
            FadeSettingPanel.gameObject.SetActive(false);
            miniMapActive(false);
        }

        if (FadeSettingPanel.hasOnComplete)
        {
            FadeSettingPanel.gameObject.SetActive(false);
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "PlayOne")
            {
                PlayManager.instance.PausePanel.SetActive(false);
            }
        }


        foreach (var item in HomePage)
        {
            if (!item.gameObject.activeInHierarchy)
            {
                item.gameObject.SetActive(true);
            }
            item.DOPlayForward();
        }
        screenNum = 0;

    }

    /// <summary>
    /// The city map panel is turned on first so its group can animate in. No DoReset runs.
    /// </summary>
    public void GarageToCityMap()
    {
        PlayManager.instance.CityMapPanel.SetActive(true);
        foreach (var item in HomePage)
        {
            item.DOPlayBackwards();
        }

        FadePanel.gameObject.SetActive(true);
        FadePanel.DOPlayForward();

        // The fade is hidden in the same frame it starts whenever the flag is set.
        if (FadePanel.hasOnComplete)
        {
            FadePanel.gameObject.SetActive(false);
        }

        foreach (var item in CityMap)
        {

            if (!item.gameObject.activeInHierarchy)
            {
                item.gameObject.SetActive(true);
            }
            item.DOPlayForward();
        }
        screenNum = 3;
    }
    /// <summary>
    /// Returns from the map by playing the Store group forward, not the home group, and leaves
    /// screenNum at 3.
    /// </summary>
    public void MapToGarage()
    {
        foreach (var item in CityMap)
        {
            item.DOPlayBackwards();
        }

        FadePanel.gameObject.SetActive(true);
        FadePanel.DOPlayForward();

        if (FadePanel.hasOnComplete)
        {
            FadePanel.gameObject.SetActive(false);
            PlayManager.instance.CityMapPanel.SetActive(false);
        }

        foreach (var item in Store)
        {

            item.DOPlayForward();
        }
    }

    /// <summary>
    /// Shows a Chartboost interstitial, then closes the map the same way as MapToGarage but brings
    /// back the home group and sets screenNum to 0.
    /// </summary>
    public void CityMapToGarage()
    {
        chart_Ads.chart_AdsInstance.ShowAds();
        foreach (var item in CityMap)
        {
            item.DOPlayBackwards();
        }

        FadePanel.gameObject.SetActive(true);
        FadePanel.DOPlayForward();

        if (FadePanel.hasOnComplete)
        {
            FadePanel.gameObject.SetActive(false);
            PlayManager.instance.CityMapPanel.SetActive(false);
        }

        foreach (var item in HomePage)
        {

            if (!item.gameObject.activeInHierarchy)
            {
                item.gameObject.SetActive(true);
            }
            item.DOPlayForward();
        }
        screenNum = 0;
    }

    public void GameToJobPage()
    {
        foreach (var item in HomePage)
        {

            item.DOPlayBackwards();
        }
        PlayManager.instance.JobPanel.SetActive(true);
        foreach (var item in JobPage)
        {

            item.DOPlayForward();

        }

        // Requires JobPage to have at least one element; an empty array throws
        // IndexOutOfRangeException.
        if (JobPage[0].hasOnComplete)
        {
            PlayManager.instance.JobPanel.SetActive(true);
        }
        screenNum = 4;
    }

    public void JobPageToGame()
    {
        // SteeringGet is restored only when ControlsSet is 1, otherwise left as it is. CompleteJob
        // sets it false.
        if (PlayerPrefs.GetInt("ControlsSet") == 1)
        {
            PlayManager.instance.SteeringGet = true;
        }
        foreach (var item in JobPage)
        {

            item.DOPlayBackwards();

        }

        PlayManager.instance.JobPanel.SetActive(false);

        PlayManager.instance.PlayPanel.SetActive(true);
        // The play panel and mini map object are turned back on as the job page closes.
        PlayManager.instance.MinMapObj.SetActive(true);

        foreach (var item in HomePage)
        {
            item.DOPlayForward();
        }
        screenNum = 0;
    }

    public void CompleteJob()
    {
        chart_Ads.chart_AdsInstance.ShowAds();
        // Steering input is turned off while the completion screen is up. CompleteToGame turns it
        // back on only when ControlsSet is 1.
        PlayManager.instance.SteeringGet = false;
        PlayManager.instance.CompletePanel.SetActive(true);

        foreach (var item in JobCompletePage)
        {

            item.DOPlayForward();
        }
        foreach (var item in HomePage)
        {

            item.DOPlayBackwards();
        }
        screenNum = 5;
    }

    public void CompleteToGame()
    {
        if (PlayerPrefs.GetInt("ControlsSet") == 1)
        {
            PlayManager.instance.SteeringGet = true;
        }
        PlayManager.instance.CompletePanel.SetActive(false);

        foreach (var item in JobCompletePage)
        {

            item.DOPlayBackwards();


        }
        PlayManager.instance.PlayPanel.SetActive(true);
        PlayManager.instance.MinMapObj.SetActive(true);
        foreach (var item in HomePage)
        {
            // Each home item is activated unconditionally before playing forward, since it may
            // have been hidden by GarageToSettings.
            item.gameObject.SetActive(true);
            item.DOPlayForward();
        }
        screenNum = 0;
    }





    /// <summary>
    /// The argument is the reverse of the mini map state: true hides it, false shows it.
    /// </summary>
    public void miniMapActive(bool Active)
    {
        if (Active)
        {
            PlayManager.instance.MiniMap.SetActive(false);
        }
        else
        {
            PlayManager.instance.MiniMap.SetActive(true);
        }

    }

    /// <summary>
    /// Toggles pause: a timeScale of 0 becomes 1, and any other value becomes 0.
    /// </summary>
    public void OnCompletePause()
    {
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
        else
        {
            Time.timeScale = 0;
        }
    }
}
