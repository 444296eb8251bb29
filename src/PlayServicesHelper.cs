/*
 * Handles Google Play Games sign-in, leaderboards and achievements from one persistent component,
 * and keeps end-of-game stats in PlayerPrefs. Authenticate initializes and activates the platform.
 * AuthCallback then sets the static Authenticated flag, which the show, report, unlock and step
 * calls check first, so they do nothing until sign-in succeeds. FinishedGame credits the payout,
 * updates saved totals and bests, flags achievements through AchievementManager, reports three
 * leaderboard scores and sends an analytics event.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
 using  System.Collections.Generic ;
public class PlayServicesHelper:MonoBehaviour
{

    public static string UserName
    {
        get { return _UserName; }
        set { _UserName = value; }
    }
    private static string _UserName = "Player";
    /// <summary>
    /// Static handle assigned in Awake; each later instance's Awake replaces it.
    /// </summary>
    public static PlayServicesHelper _Instance;
    /// <summary>
    /// Set true by a successful AuthCallback and false by a failed one or by SignOut; it gates
    /// every Play Games call below.
    /// </summary>
    public static bool Authenticated = false;
    private Dictionary<string, object> AnalyticData;
    public GameObject MainMenuView;

    /// <summary>
    /// True while a sign-in request is outstanding, so Authenticate ignores overlapping calls until
    /// AuthCallback clears it.
    /// </summary>
    public bool mAuthenticating = false;
    public string GPGStatus;
	public void Awake () 
    {
        GPGStatus = "Not Init";

        _Instance = this;

        DontDestroyOnLoad(this);
	}

    public void ShowAchievement()
    {
        if (Authenticated)
        {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
    }
    public void InitGooglePlayStuff()
    {
            Authenticate();
    }

    public void ShowLeaderboard()
    {
        if (Authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
    }
    public void ShowLeaderboard(string id)
    {
        if (Authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(id);
        }
    }

    /// <summary>
    /// The balance is read after the payout is credited, but both saved bests are read before they
    /// are updated, so the comparisons below test against the previous record.
    /// </summary>
    public void FinishedGame(int payout)
    {
        CreditManager.PlayerGetCredits(payout, true);
        int local_credits = CreditManager.Credits;
        // With no saved best yet, the first balance above 0 becomes the saved best.
        int local_highscore_credits = PlayerPrefs.GetInt("PLAYER_HIGHSCORE_CREDITS", 0);
        int local_credits_won = PlayerPrefs.GetInt("PLAYER_CREDITS_WON", 0) + payout;
        int local_gamecount = PlayerPrefs.GetInt("PLAYER_GAMECOUNT", 0) + 1;
		// With no saved best yet, the first payout above 0 becomes the saved best.
		int local_highscore = PlayerPrefs.GetInt("PLAYER_HIGHSCORE", 0);
        PlayerPrefs.SetInt("PLAYER_CREDITS_WON", local_credits_won);
        PlayerPrefs.SetInt("PLAYER_GAMECOUNT", local_gamecount);
        Debug.LogFormat("PLAYER_HIGHSCORE_CREDITS: {0}\tPLAYER_CREDITS_WON: {1}\tPLAYER_GAMECOUNT: {2}\t PLAYER_HIGHSCORE: {3}",
            local_highscore_credits.ToString(),
            local_credits_won.ToString(),
            local_gamecount.ToString(),
			local_highscore.ToString());
        // Credits already include this payout, so this fires only when the game ends with an empty
        // balance.
        if(local_credits == 0)
        {
            AchievementManager._Instance[AchievementManager._Taste_Of_Failure] = true;
        }

        // Thresholds are checked only when the balance beats the saved best; e.g. a balance of
        // 2000 over a best of 1200 sets _Dirty_600 and _Robin_Hood but not _Fat_King.
        if (local_highscore_credits < local_credits)
        {
            PlayerPrefs.SetInt("PLAYER_HIGHSCORE_CREDITS", local_credits);
            Debug.Log("Score of " + local_credits.ToString() + " Reported to credits leaderboard");

            if (local_credits > 500)
            {
                AchievementManager._Instance[AchievementManager._Dirty_600] = true;
            }
            if (local_credits > 1500)
            {
                AchievementManager._Instance[AchievementManager._Robin_Hood] = true;
            }
            if (local_credits > 10000)
            {
                AchievementManager._Instance[AchievementManager._Fat_King] = true;
            }
        }

        // The test is strict, so a payout equal to the saved best leaves it unchanged.
        if(local_highscore < payout)
        {
            PlayerPrefs.SetInt("PLAYER_HIGHSCORE", payout);
            Debug.Log("Score of " + payout.ToString() + " Reported to payout leaderboard");
        }

        // All three scores are sent every game, not only on a new best, and the game count goes to
        // the third board; ReportScore drops them when not signed in.
        ReportScore(GPGSIds.leaderboard_most_credits, local_credits);
		ReportScore(GPGSIds.leaderboard_highest_payout, payout);
        ReportScore(GPGSIds.leaderboard_biggest_delinquent, local_gamecount);
        PlayerPrefs.Save();

        // The HIGHSCORE entries hold the bests read before this game, not any value just saved.
        AnalyticData = new Dictionary<string, object>
        {
            { "CREDITS", local_credits },
            { "HIGHSCORE_CREDITS", local_highscore_credits },
            { "CREDITS_WON", local_credits_won },
            { "GAMECOUNT", local_gamecount },
			{ "HIGHSCORE", local_highscore }
        };
        UnityEngine.Analytics.AnalyticsEvent.LevelComplete(5, AnalyticData);

    }

    
    /// <summary>
    /// These play games service commands don't need to return callbacks. They can just
    ///be called and forget
    /// </summary>
    /// <param name="newscore"></param>
    public void ReportScore(string id, long newscore)
    {
        // When not signed in the score is dropped, with no analytics event and nothing queued.
        if (Authenticated)
        {
            UnityEngine.Analytics.AnalyticsEvent.Custom("ReportScore_"+newscore.ToString());
            PlayGamesPlatform.Instance.ReportScore(newscore,
                id, null);
        }
    }

    public void SignOut()
    {
        PlayGamesPlatform.Instance.SignOut ();
        Authenticated = false;
    }

    public void UnlockAchievement(string id)
    {
        if (Authenticated)
        {
            UnityEngine.Analytics.AnalyticsEvent.AchievementUnlocked(id+"_PlayUnlock");
            PlayGamesPlatform.Instance.UnlockAchievement(id, null);


        }
    }

    public void StepAchievement(string id,int steps)
    {
        if (Authenticated)
        {
            PlayGamesPlatform.Instance.IncrementAchievement(id, steps, null);
        }
    }

    /// <summary>
    /// Builds a default client configuration and activates the platform before asking for sign-in;
    /// the result arrives later in AuthCallback.
    /// </summary>
    public void Authenticate()
    {
        if (Authenticated || mAuthenticating)
        {
            Debug.LogWarning("Ignoring repeated call to Authenticate().");
            return;
        }

        GPGStatus = "Starting Auth Process";
		
		PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
        GPGStatus = "Initialized Instance";
        PlayGamesPlatform.Activate();
         GPGStatus = "Activated Instance";

        // Set just before the request so a call made while waiting hits the guard above.
        mAuthenticating = true;
        GPGStatus = "Authenticating...";
       Social.localUser.Authenticate(AuthCallback);
    }
    void AuthCallback(bool success)
    {
        // Cleared first so a failed attempt can be retried by calling Authenticate again.
        mAuthenticating = false;
        // On failure the UI receives this default rather than a display name.
        string name = "Player";

        if (success)
        {
            Debug.Log("Login successful!");
            GPGStatus = "Success!";
            name=GooglePlayGames.PlayGamesPlatform.Instance.GetUserDisplayName();
            PlayerPrefs.SetString("PLAYER_NAME", name);
            Authenticated = true;
        }
        else
        {
            Debug.Log("Failed to sign in with Google Play Games.");
            GPGStatus = "Failed!";
            Authenticated = false;
        }
        UI._Instance.GooglePlayFinishCallback(success,name);
    }
}
