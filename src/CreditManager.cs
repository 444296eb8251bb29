/*
 * Keeps the player's credit balance in static fields and mirrors it to PlayerPrefs under
 * PLAYER_CREDITS, with PLAYER_GAMEINPROGRESS set to 1 while spent credits belong to an unfinished
 * game. Init must run before spending, ad rewards or payouts, which throw otherwise; it runs only
 * once and can refund an interrupted game. Spending writes the in-memory balance over the stored
 * one, while ad rewards and payouts first reload the stored balance and add to it. Every write
 * through Credits moves the old balance into PreviousCredits.
 */
using UnityEngine;
using UnityEngine.UI;

public static class CreditManager
{

    #region Core
    public static bool isInit = false;

    private static  int   _Credits      = 0;
    /// <summary>
    /// Assigning through this property records the outgoing value in PreviousCredits; Init and its
    /// 300 seed write _Credits directly and skip that step.
    /// </summary>
    public  static  int    Credits 
    {
        get { return _Credits;}
        set { PreviousCredits = _Credits;
              _Credits        = value;}
    }

    public static bool GameInProgress  = false;
    public static int  RecentSpent     = 0;

    //For Refunds
    public static int  PreviousCredits = 0;
    public static bool IsCreditLoaded  = false;

    #endregion
    #region Constructors
    /// <summary>
    /// Needs no Init. If the stored balance exceeds memory, storage is first lowered to the memory
    /// value; the purchase is then added to storage and reloaded. Example: stored 120, memory 100,
    /// purchase 300 gives 400; stored 80, memory 100 gives 380.
    /// </summary>
    public static void PlayerPurchasedCredits( int purchaseAmount = 300)
    {
         PreviousCredits = PlayerPrefs.GetInt("PLAYER_CREDITS");
        if (PreviousCredits > Credits)
        {
            PlayerPrefs.SetInt("PLAYER_CREDITS", Credits);
            PlayerPrefs.Save();
            PreviousCredits = Credits;
        }
            
        PlayerPrefs.SetInt( "PLAYER_CREDITS",  (PlayerPrefs.GetInt("PLAYER_CREDITS") + purchaseAmount) );
        PlayerPrefs.Save();
        Credits = PlayerPrefs.GetInt("PLAYER_CREDITS");
    }
    //I Initialize First
    public static void Init(int _Creditz,
                                 int _GameInProgress = 0,
                                 int _RecentSpent     = 0,
                                 int _PreviousCredit = 0, 
                                 bool _IsCreditLoaded = true)
    {
        if (isInit)
            return;
        isInit = true;

        _Credits = _Creditz;

        // Any nonzero value counts as a game in progress.
        if (_GameInProgress == 0) { GameInProgress = false; } else { GameInProgress = true; }

        RecentSpent     = _RecentSpent;
        PreviousCredits = _PreviousCredit;
        IsCreditLoaded  = _IsCreditLoaded;
        // When credits were not loaded, play starts at 300, whatever _Creditz was, and the 300 are
        // stored for the purchase, ad and payout paths that start from the stored balance.
        if (!IsCreditLoaded)
        {
            _Credits = 300;
            PlayerPrefs.SetInt("PLAYER_CREDITS", _Credits);
            PlayerPrefs.Save();
        }

        if(GameInProgress)
        {
            // Only a balance below the previous one can be refunded.
            if(PreviousCredits > Credits)
            {
                // The refund applies only on an exact match, and is stored. Example: previous 50,
                // credits 40, recent 10 restores 50.
                if (PreviousCredits == (Credits + RecentSpent))
                {
                    Debug.Log("Refunding User For Incomplete Game");
                    // Through the setter, PreviousCredits becomes the pre-refund balance.
                    Credits = PreviousCredits;
                    GameInProgress = false;
                    PlayerPrefs.SetInt("PLAYER_CREDITS", Credits);
                    PlayerPrefs.SetInt("PLAYER_GAMEINPROGRESS", 0);
                    PlayerPrefs.Save();
                }
               
            }
            
        }

    }
    #endregion
    #region Methods
    /// <param name="SpendAmount - Amount of Credits To Be Deducted From User"></param>
    /// <param name="StartingGame - True If Being Called To Execute Game"></param>
    public static bool PlayerSpendCredits(int SpendAmount, bool StartingGame = true)
    {
        if (!isInit)
            throw new UnityException("Credit Manager Has Not Been Initialized");

        // An amount above the balance returns false with nothing changed; an equal amount is
        // allowed and leaves 0.
        if (Credits >= SpendAmount)
        {
            // RecentSpent keeps the last spend for Init's refund check.
            RecentSpent = SpendAmount;
            Credits -= SpendAmount;
            GameInProgress = StartingGame;

            // A differing stored value is only logged; the in-memory result overwrites it.
            int ppC = PlayerPrefs.GetInt("PLAYER_CREDITS");
            if (ppC != Credits)
            {
                Debug.Log(string.Format("\tOLD Value: {0}\tNew Value: {1}\tDifference: \t{2}",ppC.ToString(), Credits.ToString(), RecentSpent.ToString()));
            }
            // Stored and reported as spent even when the stored value already matched.
            PlayerPrefs.SetInt("PLAYER_CREDITS", Credits); 
            if(StartingGame)
                PlayerPrefs.SetInt("PLAYER_GAMEINPROGRESS", 1);
            else
                PlayerPrefs.SetInt("PLAYER_GAMEINPROGRESS", 0);
            PlayerPrefs.Save();
            return true;
        }

        return false;
    }
    
    public static bool PlayerWatchedAd(int AdReward = 30)
    {
        if (!isInit)
            throw new UnityException("CreditManager not initialized");

        // Clearing RecentSpent keeps an ad reward from being taken for a spend.
        RecentSpent = 0;
        int ppCreds = PlayerPrefs.GetInt("PLAYER_CREDITS");
        if (ppCreds != Credits)
            Debug.Log("...Hmm");
        // Example: stored 50, memory 40, reward 30 gives 80, and PreviousCredits ends at 50
        // because the setter runs twice.
        Credits = ppCreds;
        Credits += AdReward;
        PlayerPrefs.SetInt("PLAYER_CREDITS", Credits);
        Debug.Log("Player Watched Ad. Increading Credits From: "  + ppCreds + " To: " + Credits);
        PlayerPrefs.Save();
        return true;
    }

    public static bool PlayerGetCredits(int RecieveAmount, bool GameOver = true)
    {
        if (!isInit)
            throw new UnityException("Credit Manager Has Not Been Initialized");

        RecentSpent = 0;

        int ppC = PlayerPrefs.GetInt("PLAYER_CREDITS");
        if (ppC != Credits)
        {
            Debug.Log("Player Pref Has Different Credit Amount for Player on Function PlayerGetCredits");
            Debug.Log("PPCredits:\t" + ppC);
            Debug.Log("Credits:\t" + Credits);
            Debug.Log("PreviousCredits:\t" + PreviousCredits);
        }
            
        // The stored value replaces memory before the amount is added, and the sum is stored.
        // GameOver false marks a game as still in progress.
        Credits = ppC;
        GameInProgress = !GameOver;

        // Example: stored 200, amount 10, GameOver false stores 210 and a game-in-progress flag of
        // 1.
        Credits += RecieveAmount;
        Debug.Log(string.Format("\tOLD Value: {0}\tNew Value: {1}\tDifference: \t{2}",ppC.ToString(), Credits.ToString(),RecieveAmount.ToString()));
        PlayerPrefs.SetInt("PLAYER_CREDITS", Credits);
        if (GameInProgress)
            PlayerPrefs.SetInt("PLAYER_GAMEINPROGRESS", 1);
        else
            PlayerPrefs.SetInt("PLAYER_GAMEINPROGRESS", 0);
        PlayerPrefs.Save();
        return false;
    }
    
    #endregion


}
