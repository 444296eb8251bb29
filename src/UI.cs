/*
 * Drives the app's screens from one scene object. Awake keeps the first UI instance as _Instance
 * and builds the shared static UIez registry of views and top-bar parts. It then picks the
 * app-policy or loading screen from a stored flag. Button handlers play a click sound and either
 * ask UIez for a named transition or toggle panels the registry does not hold. Credits and the
 * player name live in static fields that are mirrored from CreditManager and PlayerPrefs and
 * copied into UIViewObjectList's static strings. Play Games sign-in, rewarded ads and credit packs
 * all end by refreshing the name or credit labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.Networking;
using System.IO;
using UnityEngine.UI;
using TMPro;


public class UI : MonoBehaviour
{
    /// <summary>
    /// Shared credit count shown in the player bar; it is reassigned from CreditManager.Credits
    /// after init, ads and purchases rather than changed directly.
    /// </summary>
    public static int CREDITS = 0;
    public static int HIGHSCORE = 0;
    public static string USERNAME = "Player";
    /// <summary>
    /// Static registry of views and top-bar parts, shared by every UI instance and filled by
    /// InitUI.
    /// </summary>
    public static UIViewObjectList UIez = new UIViewObjectList();
    private static bool isInit = false;
    /// <summary>
    /// Set by the first instance to run Awake; later duplicates destroy their own GameObject.
    /// </summary>
    public static UI _Instance;

    #region  Localization Requirements
    /// <summary>
    /// Overwritten in InitUI from the POLICY_ACCEPTED preference, so the inspector value is
    /// replaced at startup.
    /// </summary>
    [SerializeField]
    public bool _appPolicyAccepted;  
    #endregion

    #region  Debug
    #region Inspector Settings / HEADER("DEBUG")
    [Header("DEBUG")]
    public GameObject OpenStoreButton;
    #endregion
    #endregion

    #region Inspector Settings / HEADER("Game Scripts")
    [Header("Game Scripts")]
    [SerializeField]
    public PlayServicesHelper GooglePlayGod;  // hack  until i change the references

    public JalriRoAdManager AdUtil;
    public CardStateDisplay gameStarter;
    public GameDefinition gameDefinition;
    public GameController gController;
    public CardStateDisplay cardDisplayState;
    public AudioManager audioManager;
    public SettingsController settingsController;
    #endregion

    #region Inspector Settings / HEADER("UI Settings")
    #region Inspector Settings / HEADER("UI References")
    [Header("UIViewObjectList NeededReferences", order = 0)]
    public GameObject vMainMenu;
    public GameObject vLoading;
    public GameObject vAppPolicy;


    // middle screens
    public GameObject vInsertCredits;

    // Payout Screen
    public GameObject vGameOver;
    public GameObject vPaused;
    public GameObject vStore;
    #endregion

    #region Inspector Settings / HEADER("UI Parts")
    [Header("UI Parts")]
    public GameObject UIFade;
    public GameObject TitleAndPlayerBarParentObj;
    public GameObject TitleBar;
    public GameObject PlayerDataBar; // <--- this is the bar that holds the players credits and name 

    public GameObject CmdPauseButton;

    public TMP_Text _txtPayout;
    public TMP_Text _playerName;
    public TMP_Text _playerCredits;
    public TMP_Text TitleBarText;
    public Toggle MusicMuteToggle;


    public Image _playerImage;
    #endregion

    #region Inspector Settings / HEADER("Not Implemented For Initial Release")
    [Header("The Following are not yet fully implemented")]
    public GameObject vGameOptions;
    public GameObject vHowToPlay;

    public GameObject vAdActiveOverlay;

    public GameObject vPlayingGameOverlay;
    public Button CmdRemoveAdsPurchase;
    public CardView LargeCardView;
    public GameObject LargeCardObject;
    public GameObject HelpText;
    public GameObject BackText;
    #endregion
    #endregion

    /// <summary>
    /// Registers views and parts in UIez, hands it the controller, ad and Play Games references,
    /// loads player data, then opens the first screen. The references must be in place before the
    /// final transition, because None_2_Loading calls PlayGamesServices.InitGooglePlayStuff and
    /// GameOver_2_MainMenu later calls AdUtil.
    /// </summary>
    public void InitUI(bool reset = false)
    {
        if (isInit)
        {
            return;
        }

        if (UIez == null)
        {
            UIez = new UIViewObjectList();
        }

        // Only an empty registry is filled, so a second call keeps the first set of views;
        // UIez.Add also ignores keys already present.
        if (UIez.Count == 0)
        {
            UIez.Add(UIView.MainMenu, vMainMenu);
            UIez.Add(UIView.Loading, vLoading);
            UIez.Add(UIView.AppPolicy, vAppPolicy);
            UIez.Add(UIView.GameOver, vGameOver);
            UIez.Add(UIView.Paused, vPaused);
            UIez.Add(UIView.InsertCredits, vInsertCredits);
        }



        UIez.cardStateDisplay = cardDisplayState;
        UIez.gameController = gController;
        UIez.SetPlayServicesReference(GooglePlayGod);
        UIez.AdUtil = AdUtil;


        // Top-bar parts that SetUIPartsActive shows and hides together during transitions.
        Dictionary<UIViewParts, GameObject> PartList = new Dictionary<UIViewParts, GameObject>() {
            {UIViewParts.PlayerDataPanel, PlayerDataBar},
            {UIViewParts.TitleBar, TitleBar},
            {UIViewParts.MainUIParent, TitleAndPlayerBarParentObj},
            {UIViewParts.BGFader, UIFade}

        };

        // Assigned before hiding it, since MakePauseButtonInvisible dereferences PauseButton
        // directly.
        UIez.PauseButton = CmdPauseButton;
        UIez.MakePauseButtonInvisible();

        UIez.InternalPartList = PartList;


        // Falls back to the AudioManager singleton when the inspector field is empty; PlayCmdSound
        // needs it.
        if (audioManager == null)
        {
            audioManager = AudioManager._Instance;
        }


        // Replaces any inspector value with the SettingsController on this same GameObject; the
        // settings and pause handlers call it.
        settingsController = gameObject.GetComponent<SettingsController>();

        // Runs before the first screen opens, so the name and credit labels are filled before
        // anything is shown.
        InitPlayerData();
        _appPolicyAccepted = AppPolicyAccepted();



        // With no stored acceptance the policy screen opens; _APPPOLICY_CONTINUECMD_ later moves
        // on to Loading.
        if (!_appPolicyAccepted)
        {
            UIez.PerformCommonUITrans(UITransEnum.None_2_AppPolicy);

        }
        else
        {
            UIez.PerformCommonUITrans(UITransEnum.None_2_Loading);

        }
    }

    /// <summary>
    /// Keeps one UI per app: a second instance removes its whole GameObject at once, so InitUI runs
    /// only for the first.
    /// </summary>
    void Awake()
    {
        if (_Instance != null)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            _Instance = this;
            InitUI();
        }
    }



    /// <summary>
    /// Each Broadcast method forwards the same event to the game controller and then to the card
    /// display.
    /// </summary>
    public void BroadcastMagicNumberHit()
    {
        gController.BroadcastMagicNumberHit();
        cardDisplayState.onMagicNumberHitInGame();
    }
    public void BroadcastCornersLiteHit()
    {
        gController.BroadcastCornersLiteHit();
        cardDisplayState.onCornersLiteHitInGame();
    }
    public void BroadcastSuperLineLiteHit()
    {
        gController.BroadcastSuperLineLiteHit();
        cardDisplayState.onSuperLineLiteHitInGame();
    }

    #region Privacy Policy  

    /// <summary>
    /// Any stored nonzero value counts as accepted; a missing key reads as 0, so a fresh install
    /// returns false.
    /// </summary>
    public bool AppPolicyAccepted()
    {
        if (PlayerPrefs.GetInt("POLICY_ACCEPTED", 0) == 0)
        {
            return false;
        }
        return true;
    }

    #endregion

    /// <summary>
    /// Credits come from PLAYER_CREDITS when saved, and PLAYER_GAMEINPROGRESS, when present,
    /// becomes CreditManager.Init's second argument. The last argument is true only when saved
    /// credits were found. With no saved credits everything starts at zero.
    /// </summary>
    public void InitPlayerData()
    {
        if (PlayerPrefs.HasKey("PLAYER_CREDITS"))
        {
            CREDITS = PlayerPrefs.GetInt("PLAYER_CREDITS");
            if (PlayerPrefs.HasKey("PLAYER_GAMEINPROGRESS"))
            {
                CreditManager.Init(CREDITS, PlayerPrefs.GetInt("PLAYER_GAMEINPROGRESS"), 0, 0, true);

            }
            else
            {
                CreditManager.Init(CREDITS, 0, 0, 0, true);

            }
        }
        else
        {
            CreditManager.Init(0, 0, 0, 0, false);
        }

        // The displayed count is read back from CreditManager rather than taken from the
        // preference.
        CREDITS = CreditManager.Credits;
        if (PlayerPrefs.HasKey("PLAYER_NAME"))
        {
            USERNAME = PlayerPrefs.GetString("PLAYER_NAME");
        }
        else
        {
            // Reached only when PLAYER_NAME is absent, so this yields the default Player.
            USERNAME = PlayerPrefs.GetString("PLAYER_NAME", "Player");
        }
        _playerName.text = USERNAME;
        _playerCredits.text = CREDITS.ToString();
        // Copies into UIViewObjectList's own static strings, which hold the name and credits as
        // text.
        UIViewObjectList.USERNAME = USERNAME;
        UIViewObjectList.CREDITS = CREDITS.ToString();
    }


    #region PlayServices Integration

    /// <summary>
    /// Passed as the callback to the avatar download; it returns true in every case.
    /// </summary>
    public bool SetUserImage()
    {
        return true;
    }

    /// <summary>
    /// Downloads the avatar texture from ImageUrl. On success, it swaps the texture into
    /// _playerImage as a sprite that covers the whole texture with a bottom-left pivot. Network and
    /// HTTP errors are only logged. The request is disposed and someFunc is called in both cases,
    /// and someFunc's return value is ignored.
    /// </summary>
    public IEnumerator GetUserImageFromGooglePlayOhYea(Func<bool> someFunc, string ImageUrl)
    {


        UnityWebRequest req = UnityWebRequestTexture.GetTexture(ImageUrl);
        yield return req.SendWebRequest();
        if (req.isNetworkError || req.isHttpError)
        {
            Debug.Log(req.error);
        }
        else
        {
            Texture2D player_pic = DownloadHandlerTexture.GetContent(req);
            if (player_pic != null)
            {
                _playerImage.sprite = Sprite.Create(player_pic, new Rect(0.0f, 0.0f, player_pic.width, player_pic.height), new Vector2(0.0f, 0.0f));
            }
        }
        req.Dispose();
        someFunc();
    }

    /// <summary>
    /// Runs when Play Games sign-in finishes. Success sets the achievement flag and starts the
    /// avatar download. In both cases the main menu is scheduled 1.5 seconds out and the labels
    /// take the given name, which stays Player when none is passed.
    /// </summary>
    public void GooglePlayFinishCallback(bool success = false, string userName = "Player")
    {
        if (success)
        {
            if (!AchievementManager._Instance["ACHIEVEMENT_ID_PLACEHOLDER"])
            {
                AchievementManager._Instance["ACHIEVEMENT_ID_PLACEHOLDER"] = true;
            }
            string someUrlstring = GooglePlayGames.PlayGamesPlatform.Instance.GetUserImageUrl();

            StartCoroutine(GetUserImageFromGooglePlayOhYea(SetUserImage, someUrlstring));
        }
        DelayUIViewCoroutine(UIView.MainMenu, 1.5f);
        UI.USERNAME = userName;
        _playerName.text = USERNAME;
        _playerCredits.text = UI.CREDITS.ToString();
    }
    #endregion


    #region Ad Watch Flow
    /// <summary>
    /// Does nothing when no ad is ready; otherwise endWatchAdFlow receives the outcome.
    /// </summary>
    public void startWatchAdFlow()
    {

        if (AdUtil.IsSupportedAndReady())
        {
            AdUtil.ShowAdForCredits(endWatchAdFlow);
            Debug.Log("Attempting To Show Ad For Credits");
        }
    }

    /// <summary>
    /// Only a finished ad pays 30 credits and plays UI sound 2; skipped or failed ads are just
    /// logged. Both paths refresh the credit label from CreditManager.
    /// </summary>
    public void endWatchAdFlow(ShowResult r)
    {
        if (r == ShowResult.Finished)
        {
            CreditManager.PlayerWatchedAd(30);

            audioManager.PlayUISound(2);
        }
        else
        {
            Debug.Log("Finished Showing Ad For Credits With result: " + r.ToString());
        }
        ReloadCreditsFromCreditManager();
    }
    #endregion

    /// <summary>
    /// Saves the name and records the achievement only for an authenticated user, then trims the
    /// static name to 15 characters. A 20-character name is saved whole but shown as its first 15.
    /// The trimmed value stays in USERNAME, so a later save stores 15 characters.
    /// </summary>
    public void UpdateUserNameDisplay()
    {
        if (Social.localUser.authenticated)
        {
            PlayerPrefs.SetString("PLAYER_NAME", USERNAME);
            PlayerPrefs.Save();
            AchievementManager._Instance["ACHIEVEMENT_ID_PLACEHOLDER"] = true;
            AnalyticsEvent.AchievementUnlocked("ACHIEVEMENT_ID_PLACEHOLDER___" + USERNAME);
        }
        if (USERNAME.Length >= 15)
        {
            USERNAME = USERNAME.Substring(0, 15);
        }
        _playerName.text = USERNAME;
    }

    /// <summary>
    /// Re-reads CreditManager.Credits into CREDITS and the label after any change made through
    /// CreditManager.
    /// </summary>
    private void ReloadCreditsFromCreditManager()
    {
        CREDITS = CreditManager.Credits;
        _playerCredits.text = CREDITS.ToString();

    }


    /// <summary>
    /// UI sound 0 is the click played by most handlers here.
    /// </summary>
    private void PlayCmdSound()
    {
        audioManager.PlayUISound(0);
    }

    /// <summary>
    /// The quit waits one real-time second, which a zero time scale during pause does not stall, so
    /// the click can play before Application.Quit.
    /// </summary>
    public void _EXITCMD_()
    {
        AnalyticsEvent.Custom("Manual Close App");
        PlayCmdSound();
        StartCoroutine(ShutdownApp());
    }

    /// <summary>
    /// Stores acceptance so InitUI skips the policy screen on the next launch, then moves to
    /// Loading. AppPolicyContinueButton does the same without the analytics event.
    /// </summary>
    public void _APPPOLICY_CONTINUECMD_()
    {

        AnalyticsEvent.Custom("Policy Accepted");
        PlayerPrefs.SetInt("POLICY_ACCEPTED", 1);
        PlayCmdSound();

        UIez.PerformCommonUITrans(UITransEnum.AppPolicy_2_Loading);
    }

    /// <summary>
    /// Opens StaticResources.PolicyURL; OpenAppPolicy ignores the request unless it is passed true.
    /// </summary>
    public void _APPPOLICYOPENURLCMD_()
    {
        AnalyticsEvent.Custom("Policy URL Clicked");
        PlayCmdSound();
        OpenAppPolicy(true);
    }

    /// <summary>
    /// If the how-to-play panel is open, this first restores the options panel and Help label, so
    /// the menu reopens in its default state.
    /// </summary>
    public void _STARTGAMECMDCLICK_()
    {
        PlayCmdSound();
        if (vHowToPlay.activeSelf)
        {
            vHowToPlay.SetActive(false);
            vGameOptions.SetActive(true);
            HelpText.SetActive(true);
            BackText.SetActive(false);
        }
        UIez.PerformCommonUITrans(UITransEnum.MainMenu_2_InsertCredits);
    }


    #region    Google Play Service Buttons

    /// <summary>
    /// Each of these buttons opens the Play Games UI for the named leaderboard or the achievements
    /// list through GooglePlayGod.
    /// </summary>
    public void _SHOWLEADERBOARDPAYOUTUI_()
    {
        PlayCmdSound();
        GooglePlayGod.ShowLeaderboard(GPGSIds.leaderboard_highest_payout);
    }
    public void _SHOWLEADERBOARDCREDITSUI_()
    {
        PlayCmdSound();
        GooglePlayGod.ShowLeaderboard(GPGSIds.leaderboard_most_credits);
    }
    public void _SHOWACHIEVMEENTSUI_()
    {
        PlayCmdSound();
        GooglePlayGod.ShowAchievement();
    }
    public void _SHOWLEADERBOARDGAMESPLAYED_()
    {
        PlayCmdSound();
        GooglePlayGod.ShowLeaderboard(GPGSIds.leaderboard_biggest_delinquent);
    }
    /// <summary>
    /// Signs out with no click sound and no label change.
    /// </summary>
    public void _SIGNOUTOFGOOGLEPLAYSERVICES_()
    {
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
    }
    #endregion

    #region  Store/Purchase Buttons

    public void _CLOSESTORE_()
    {
        PlayCmdSound();
        vStore.SetActive(false);
    }
    /// <summary>
    /// Disables the remove-ads button when PLAYER_PURCHASED_NOADS is 1; a missing key reads as 0
    /// and leaves the button as it is.
    /// </summary>
    public void _SHOWSTORE_()
    {
        PlayCmdSound();
        vStore.SetActive(true);
        if (PlayerPrefs.GetInt("PLAYER_PURCHASED_NOADS") == 1)
        {
            CmdRemoveAdsPurchase.interactable = false;
        }
    }

    /// <summary>
    /// Records the purchase through the ad manager and the preference flag, then disables the
    /// button.
    /// </summary>
    public void _PURCHASEREMOVEADS_()
    {
        JalriRoAdManager.RemoveAdsPurchaseSuccessful();
        PlayerPrefs.SetInt("PLAYER_PURCHASED_NOADS", 1);
        CmdRemoveAdsPurchase.interactable = false;
    }
    /// <summary>
    /// Each credit pack adds its amount through CreditManager, refreshes the label, then writes
    /// PlayerPrefs to disk.
    /// </summary>
    public void _PURCHASE100CREDITS_()
    {
        CreditManager.PlayerPurchasedCredits(100);
        ReloadCreditsFromCreditManager();
        PlayerPrefs.Save();
    }
    public void _PURCHASE1000CREDITS_()
    {
        CreditManager.PlayerPurchasedCredits(1000);
        ReloadCreditsFromCreditManager();
        PlayerPrefs.Save();
    }
    public void _PURCHASE300CREDITS_()
    {
        CreditManager.PlayerPurchasedCredits(300);
        ReloadCreditsFromCreditManager();

        PlayerPrefs.Save();
    }
    #endregion

    /// <summary>
    /// Reuses the Paused view as the settings screen over the main menu. The settings controller
    /// gets false here and true from _PAUSEGAME_.
    /// </summary>
    public void _GOTOSETTINGSVIEW_()
    {
        PlayCmdSound();
        settingsController.ShowingSettingView(false);
        UIez.ShowView(UIView.Paused);
        UIez.HideView(UIView.MainMenu);
    }

    /// <summary>
    /// Shows the large card holder, then has LargeCardView mirror the card with the given id.
    /// </summary>
    public void _CARDCLOSEUPVIEWSHOW_(int CardId)
    {
        PlayCmdSound();

        LargeCardObject.SetActive(true);

        LargeCardView.MirrorCardView(CardId);

    }
    public void _CARDCLOSEUPVIEWCLOSE_()
    {
        PlayCmdSound();
        LargeCardObject.SetActive(false);
    }

    #region Pause & Unpause Functionality

    /// <summary>
    /// Playing_2_PausedView sets the time scale to 0, hides the pause button and shows the top bar.
    /// </summary>
    public void _PAUSEGAME_()
    {
        PlayCmdSound();
        settingsController.ShowingSettingView(true);
        UIez.PerformCommonUITrans(UITransEnum.Playing_2_PausedView);

    }

    /// <summary>
    /// The transition leaves Time.timeScale as it was, so the slow 0.0025 scale is set here.
    /// UnpauseGame, handed to GameUI.WaitForSecondsToCallSomeFunc, later raises it to 1.4.
    /// </summary>
    public void _UNPAUSEGAME_()
    {
        PlayCmdSound();
        UIez.PerformCommonUITrans(UITransEnum.Paused_2_Playing);
        Time.timeScale = 0.0025f;
        StartCoroutine(GameUI.WaitForSecondsToCallSomeFunc(UnpauseGame, 0.0025f));
    }
    /// <summary>
    /// 1.4 matches the scale set when play starts in InsertCredits_2_PlayingGame.
    /// </summary>
    public bool UnpauseGame()
    {
        Time.timeScale = 1.4f;
        return true;
    }
    #endregion

    public void AppPolicyContinueButton()
    {
        PlayerPrefs.SetInt("POLICY_ACCEPTED", 1);
        PlayCmdSound();

        UIez.PerformCommonUITrans(UITransEnum.AppPolicy_2_Loading);
    }

    private void OpenAppPolicy(bool ok = false)
    {
        if (ok)
        {
            Application.OpenURL(StaticResources.PolicyURL);
        }
    }


    public void _TEMPLATECMD_()
    {
        PlayCmdSound();
    }


    public IEnumerator ShutdownApp()
    {
        yield return new WaitForSecondsRealtime(1f);
        Application.Quit();
    }

    /// <summary>
    /// Same transition as _ONGAMEOVERCONTINUECMDCLICK_; on the way to the main menu it also calls
    /// AdUtil.ShowAd.
    /// </summary>
    public void HandleGameOverContinue()
    {
        PlayCmdSound();
        UIez.PerformCommonUITrans(UITransEnum.GameOver_2_MainMenu);

    }

    /// <summary>
    /// Shows the view after the wait through WaitUtilities. WaitForSeconds counts scaled time, so
    /// at Time.timeScale 0 the view waits until time resumes. The coroutine runs on this
    /// MonoBehaviour.
    /// </summary>
    public void DelayUIViewCoroutine(UIView ui, float wait = 0.5f, bool showUIparts = true)
    {
        StartCoroutine(WaitUtilities.WaitForSecondsToShowUIView(UIez, ui, wait, showUIparts));
    }
    #region MVP UI BUTTONS

    public void _ONGAMEOVERCONTINUECMDCLICK_()
    {
        PlayCmdSound();

        UIez.PerformCommonUITrans(UITransEnum.GameOver_2_MainMenu);
    }

    /// <summary>
    /// Toggles between the options and how-to-play panels and swaps the Help and Back labels in
    /// step.
    /// </summary>
    public void _ONHOWTOPLAYCMDCLICK_()
    {
        PlayCmdSound();

        if (vHowToPlay.activeSelf)
        {
            vGameOptions.SetActive(true);
            vHowToPlay.SetActive(false);
            HelpText.SetActive(true);
            BackText.SetActive(false);
        }
        else
        {
            vGameOptions.SetActive(false);
            vHowToPlay.SetActive(true);
            HelpText.SetActive(false);
            BackText.SetActive(true);
        }
    }

    #endregion     
}
