/*
 * Shows rewarded and skippable videos through the UnityEngine.Advertisements API and pays out a
 * reward when a rewarded video finishes. buttonIndexShow stores a reward kind in the btnindex key,
 * and HandleShowResult reads it back when the rewardedVideo placement finishes, so that key must
 * hold the right index before the video ends. A pending startup offer takes priority over
 * btnindex. PlayManager.instance.AdAvailable records whether an ad was ready on each attempt.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

public class UnityAdsExample : MonoBehaviour
{
    int totalCash;
    /// <summary>
    /// Set by ContinueLevel and not read in this class.
    /// </summary>
    public static bool iscontinueads;
    public int buttonIndex;
    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            PlayManager.instance.AdAvailable = true;
            // HandleShowResult receives the outcome when the video ends, is skipped or fails.
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };

            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            PlayManager.instance.AdAvailable = false;
        }

    }
    public void SkipableVideo()
    {

        try
        {
            // Shows only when AdRemove is exactly 0, which includes an unset key.
            if (PlayerPrefs.GetInt("AdRemove") == 0)
            {
                if (Advertisement.IsReady())
                {
                    PlayManager.instance.AdAvailable = true;
                    Advertisement.Show();
                }
                else
                {

                    PlayManager.instance.AdAvailable = false;
                }
            }
        }
        catch (System.Exception e)
        {

            Debug.Log("log " + e);
        }
    }
    public void buttonIndexShow(int index)
    {
        buttonIndex = index;
        // Stored in PlayerPrefs so HandleShowResult reads the same value even after this component
        // is gone.
        PlayerPrefs.SetInt("btnindex", index);
    }
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished video pays out. Skipped and failed results just log.
            case ShowResult.Finished:
                // A startup offer of 1 adds 500 and becomes 2, so it pays only once and then
                // btnindex is used.
                if (PlayerPrefs.GetInt("startupoffer") == 1)
                {
                    PlayerPrefs.SetInt("MyMoney", PlayerPrefs.GetInt("MyMoney") + 500);
                    PlayerPrefs.SetInt("startupoffer", 2);
                }
                else if (PlayerPrefs.GetInt("btnindex") == 0)
                {
                    PlayerPrefs.SetInt("MyMoney", PlayerPrefs.GetInt("MyMoney") + 200);
                }
                else if (PlayerPrefs.GetInt("btnindex") == 1)
                {
                    PlayerPrefs.SetInt("MyMoney", PlayerPrefs.GetInt("MyMoney") + 500);
                }
                else if (PlayerPrefs.GetInt("btnindex") == 2)
                {
                    // Index 2 resets the goods damage slider to half its maximum, for example 50
                    // when maxValue is 100, and returns to the game.
                    PlayManager.instance.GoodsDamageSlider.value = (PlayManager.instance.GoodsDamageSlider.maxValue / 2);
                    PlayManager.instance.ExitToGame();
                }
                else if (PlayerPrefs.GetInt("btnindex") == 3)
                {
                    // Index 3 adds 1 to minutes and 60 to seconds, restarts the counter and
                    // returns to the game.
                    TImerScript.instance.minutes += 1;
                    TImerScript.instance.seconds += 60;
                    TImerScript.instance.startCounter = true;
                    PlayManager.instance.ExitToGame();
                }
                else if (PlayerPrefs.GetInt("btnindex") == 4)
                {
                    //Code for CoinX2
                    PlayerPrefs.SetInt("MyMoney", PlayerPrefs.GetInt("MyMoney") + NewDropPoint.instance._toRb._rewards);
                    // Index 4 first adds the current reward and then doubles it. With a reward of
                    // 100, MyMoney gains 100 and the reward becomes 200.
                    NewDropPoint.instance._toRb._rewards = NewDropPoint.instance._toRb._rewards * 2;
                    PlayManager.instance.ExitToGame();
                }


                // The gold label is refreshed for every finished video, including indexes that
                // leave MyMoney unchanged.
                PlayManager.instance.GoldText.text = PlayerPrefs.GetInt("MyMoney").ToString();
                break;
            case ShowResult.Skipped:

                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
    public void ContinueLevel(bool isContinueBtn)
    {
        iscontinueads = isContinueBtn;
    }
    public void FreeCashMenu()
    {
        // A NoAds value of 1 blocks the rewarded video. This key is separate from the AdRemove key
        // used by SkipableVideo.
        if (PlayerPrefs.GetInt("NoAds") == 1)
        {
            return;
        }
        else
        {
            ShowRewardedAd();
        }
    }
}
