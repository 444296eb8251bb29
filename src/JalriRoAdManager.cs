/*
 * Shows Unity Ads interstitials and rewarded videos and keeps a remove-ads flag stored under
 * PLAYER_PURCHASEDNOADS. Init runs once per process and most entry points call it lazily. ShowAd
 * adds a random step to a shared counter and shows an interstitial once it reaches 3.3333, unless
 * ads were removed. Rewarded videos show AdOverlay while playing: TryShowAdForReward pays 10
 * credits through CreditManager on completion, and ShowAdForCredits hands the result to the
 * caller's callback. Results from ShowAd and both of these are reported to Unity Analytics.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.Analytics;


public class JalriRoAdManager : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; ShowAd raises it and ForceShowAd halves it.
    /// </summary>
    private static float CallCounter = 0;
    public GameObject AdOverlay;
    public Canvas AdCanvas;
    private static bool isInit = false;
    private static bool adForRewardInitiated = false;
    private static bool adForRewardShowResult = false;
    private static DateTime lastRewardedTime = DateTime.Now;
    
    private static bool purchasedAdRemoved = false;
    private static string ppKey = "PLAYER_PURCHASEDNOADS";
   


  
    // Use this for initialization    

    public static void Init()
    {
        if (isInit)
            return;

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");

        // A missing key is created as 0, leaving purchasedAdRemoved false.
        if (PlayerPrefs.HasKey(ppKey))
        {
            if (PlayerPrefs.GetInt(ppKey) == 1){
                Debug.Log("Remove Ads HAS BEEN purchased, According to player prefs");
                purchasedAdRemoved = true;
            }
            else
            {
                Debug.Log("Remove Ads HAS NOT BEEN Purchased, According to player prefs");
                purchasedAdRemoved = false;
            }
        }
        else
        {
            Debug.Log("Remove Ads Purchase NOT Found In PlayerPrefs");
            PlayerPrefs.SetInt(ppKey, 0);
        }
        PlayerPrefs.Save();
        isInit = true;
        
    }

    /// <summary>
    /// When Called Will Set PlayerPrefs Key TO 1 This Key Determines If the Player Has Purchased
    /// The Remove Ads Feature
    /// </summary>
    public static void RemoveAdsPurchaseSuccessful()
    {
        PlayerPrefs.SetInt(ppKey, 1 );
        purchasedAdRemoved = true;
        PlayerPrefs.Save();
       
    }


  /// <summary>
  /// This is for normal ad watching, which is to display an ad in between games or whatnot, with a
  /// random counter
  /// </summary>
    public void ShowAd()
    {
        if (!isInit)
            Init();     

        if (purchasedAdRemoved)
        {
             CallCounter = 0;
            return;
        }
        // Steps of 0.77 to 1.88 reach 3.3333 after two to five calls.
        CallCounter += getRandomFloat(0.77f, 1.88f);

        Debug.Log("CallCounter: " + CallCounter);

        if (CallCounter >= 3.3333f)
        {
            if (Advertisement.IsReady())
            {
                Advertisement.Show(new ShowOptions
                {
                    resultCallback = InterstitialAdResult
                });
            }
            // Reset even when no ad was ready, so a missed interstitial waits for the counter to
            // refill.
            CallCounter = 0f;
        }
    }

    public void TryShowAdForReward()
    {
        if (!isInit)
            Init();

        // Previous reward time minus now, so zero or negative; it is only logged, and the
        // timestamp is updated whether or not an ad plays.
        TimeSpan deltaTime = lastRewardedTime - DateTime.Now;
        Debug.Log(deltaTime.TotalMinutes);
        lastRewardedTime = DateTime.Now;
        AdOverlay.SetActive(true);
        if (!isInit)
            Init();
       

        // The overlay is hidden again when the ad reports its result, or at once when none is
        // ready.
        if (Advertisement.IsReady())
        {
            Advertisement.Show("rewardedVideo",
                               new ShowOptions
                               {
                                   resultCallback = r => { AdOverlay.SetActive(false); RewardedAdResult(r); }
                               });

        }
        else
            AdOverlay.SetActive(false);
    }

    /// <summary>
    /// Shows an ad and passes its result to the given callback
    /// </summary>
    public static void ShowAdForReward(Action<ShowResult> CallBack)
    {
        // Skips Init and the remove-ads flag; when no ad is ready CallBack is never invoked.
        if (Advertisement.IsReady())
        {
            Advertisement.Show(new ShowOptions
            {
                resultCallback = CallBack
            });

        }
    }
  
    /// <summary>
    /// Ignores the remove-ads flag. Halving delays the next ShowAd interstitial, for example 2.4
    /// becomes 1.2.
    /// </summary>
    public static void ForceShowAd()
    {
        if (!isInit)
            Init();

        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }

        if (CallCounter != 0)
            CallCounter /= 2;
    }

    public static float getRandomFloat( float min = .7f, float max = 1.5f)
    {
        return UnityEngine.Random.Range(min, max);
    }

    static void RewardedAdResult(ShowResult res)
    {
        if (res == ShowResult.Finished)
        {
            AnalyticsEvent.AdComplete(true);
            // GameOver false stores the game-in-progress flag as 1 along with the 10 credits.
            CreditManager.PlayerGetCredits(10, false);
        }

        if (res == ShowResult.Failed)
        {
            AnalyticsEvent.AdOffer(false);
        }
        if (res == ShowResult.Skipped)
        {
            AnalyticsEvent.AdSkip(false);
        }

    }

    static void InterstitialAdResult(ShowResult res)
    {
        if (res == ShowResult.Finished)
        {
            AnalyticsEvent.AdComplete(false);
        }

        if (res == ShowResult.Failed)
        {
            AnalyticsEvent.AdOffer(false);
        }
        if (res == ShowResult.Skipped)
        {
            AnalyticsEvent.AdSkip(false);
        }

    }

    public bool IsSupportedAndReady()
    {
        if (!isInit)
            Init();

        // Checks the rewardedVideo placement by name, while TryShowAdForReward checks general
        // readiness.
        return Advertisement.isSupported && Advertisement.IsReady("rewardedVideo");
    }
    public Action<ShowResult> externalcallback;
    /// <summary>
    /// Shows without an Init or readiness check; since the callback is kept in a field, a second
    /// call before the result replaces the first.
    /// </summary>
    public void ShowAdForCredits(Action<ShowResult> callback) {
        externalcallback = callback;
        AdOverlay.SetActive(true);
        Advertisement.Show("rewardedVideo", 
                            new ShowOptions
                            {
                             resultCallback = InternalCallback
                            });


    }

    public void InternalCallback(ShowResult r)
    {
        AdOverlay.SetActive(false);
        if (r == ShowResult.Finished)
        {
            AnalyticsEvent.AdComplete(true, null, "rewardedVideo", null);
        }

        if (r == ShowResult.Failed)
        {
            AnalyticsEvent.AdOffer(false, null, "rewardedVideo", null);
        }

        if (r == ShowResult.Skipped)
        {
            AnalyticsEvent.AdSkip(false, null, "rewardedVideo", null);
        }

        // Expects externalcallback to have been set, as ShowAdForCredits does.
        externalcallback(r);
    }
}
