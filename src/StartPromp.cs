/*
 * Runs the startup offer popup and hides the splash screen when a scene starts. Start plays the
 * popup only the first time in the life of Admob_Consent, and otherwise hides the splash at once.
 * The splash is also hidden by a coroutine once an interstitial is ready one second in, or by the
 * 10 second countdown in Update. Both buttons play the popup backwards, and Yes_sure leaves a
 * marker for the rewarded-ad handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class StartPromp : MonoBehaviour
{
    public DOTweenAnimation start_popup;
    /// <summary>
    /// Set true by either button and cleared again on the next Update.
    /// </summary>
    public static bool startup;
    public GameObject splashScreen;
    /// <summary>
    /// Counts down in Update. At 0 it hides the splash and restarts at 10, so the hide repeats
    /// every 10 seconds.
    /// </summary>
    float timer = 10f;
    void Start()
    {
        if (!Admob_Consent._Instance.startupAdShown)
        {
            // DORestart(false) rewinds the tween so it plays forward from its start.
            start_popup.DORestart(false);
            start_popup.DOPlayForward();
            Admob_Consent._Instance.startupAdShown = true;
        }
        else
        {
            splashScreen.SetActive(false);
        }
        startup = false;
        StartCoroutine("InterstatialCheck");
    }
    private void Update()
    {
        if (startup)
        {
            startup = false;
        }
        if (timer >= 0)
        {
            timer -= Time.deltaTime;
        }
        if (timer <= 0)
        {
            splashScreen.SetActive(false);
            timer = 10f;
        }
    }
    IEnumerator InterstatialCheck()
    {
        // The check runs only once, one second in. If no interstitial is ready then, the timer is
        // the only way the splash is hidden.
        yield return new WaitForSeconds(1f);
        if (Advertisements.Instance.IsInterstitialAvailable())
        {
            if (splashScreen != null)
            {
                splashScreen.SetActive(false);
            }
            StopCoroutine("InterstatialCheck");
        }
    }
    public void Nothanks()
    {
        startup = true;

        start_popup.DOPlayBackwards();
    }

    public void Yes_sure()
    {
        startup = true;

        // A value of 1 makes the next finished rewarded video in UnityAdsExample add 500 to
        // MyMoney and then set this key to 2.
        PlayerPrefs.SetInt("startupoffer", 1);

        start_popup.DOPlayBackwards();
    }
}
