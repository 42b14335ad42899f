/*
 * Shows a rewarded video ad through Unity Ads and passes back how it ended. Awake initializes the
 * ads service and publishes this component as a static instance. ShowAd is a coroutine. It starts
 * the ad if one is ready, then waits frame by frame until HandleShowResult, the ad's result
 * callback, stores the outcome and clears the running flag. It then hands that stored outcome to
 * the caller's delegate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{

    [SerializeField] string gameID = "YOUR_DEFAULT_GAME_ID";


    bool adRunning;
    ShowResult adResult;

    public static AdManager instance;
    private void Awake()
    {
        instance = this;
        gameID = "YOUR_GAME_ID";
        Advertisement.Initialize(gameID, true);
    }

    public IEnumerator ShowAd(System.Action<ShowResult> result)
    {
        // If no ad is ready, the wait loop ends at once and the caller receives whatever adResult
        // already holds.
        adRunning = false;

        ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
        if (Advertisement.IsReady("rewardedVideo"))
        {
            adRunning = true;
            Advertisement.Show("rewardedVideo", options);
        }

        while(adRunning)
        {
            yield return null;
        }

        result(adResult);
    }

    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");

        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");

        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }

        // Storing the result before clearing adRunning means the waiting coroutine reads the new
        // value on its next frame.
        adResult = result;
        adRunning = false;
    }
}
