/*
 * Runs a settings panel. It loads and stores the background and effects mute flags in PlayerPrefs,
 * applies them through the AudioManager instance when one exists, and sets the toggles and buttons
 * to match. InitializeSettings runs from Awake on the first pass, and ShowingSettingView resyncs
 * the toggles each time the panel opens, enabling the social buttons only for a signed-in user.
 * The underscore-named handlers play a UI click through AudioManager before they act.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour
{
    [HideInInspector]
    public bool SettingsVisible = false;
    [HideInInspector]
    public bool hasInitialized = false;
    bool isSignedIn, fromActiveGame = false;

    [Header("Audio Toggle Parent")]
    public Toggle CbBG;
    public Toggle CbSFX;

    [Header("BG UI Toggle References")]
    public GameObject BG_Mute;
    public GameObject BG;

    [Header("SFX UI Toggle References")]
    public GameObject SFX_Mute;
    public GameObject SFX;

    [Header("Game Settings")]
    public Toggle CbDebug;
    public Button CmdCurrentGameOverView;

    [Header("Social Settings")]
    public Button CmdAchieve;
    public Button CmdLeaderboardPayout;
    public Button CmdLeaderboardCredits;
    public Button CmdLeaderboardGamesPlayed;
    public Button CmdSignOut;

    [Header("Action Buttons")]
    public GameObject CmdContinueGame;
    public GameObject CmdBackToMainMenu;

    /// <summary>
    /// Returns true in every case; the time scale it sets is 1.4.
    /// </summary>
    public bool UnpauseGame()
    {
        Time.timeScale = 1.4f;

        return true;
    }

    public void Awake()
    {
        if (!hasInitialized)
            InitializeSettings();
    }

    public void UIRefresh()
    {
    }

    /// <summary>
    /// A stored 1 applies the mute again through SetChannelMute, which also saves the prefs again.
    /// A 0 only leaves the toggle off and does not unmute the channel.
    /// </summary>
    public void ShowingSettingView(bool fromGame = true)
    {
        // Get setting from pp
        int bgChannel = 0;
        int sfxChannel = 0;

        if (PlayerPrefs.HasKey("PLAYER_MUTE_BG"))
            bgChannel = PlayerPrefs.GetInt("PLAYER_MUTE_BG");
        if (PlayerPrefs.HasKey("PLAYER_MUTE_SFX"))
            sfxChannel = PlayerPrefs.GetInt("PLAYER_MUTE_SFX");

        // Disable Toggle Detection
        CbBG.interactable = false;
        CbSFX.interactable = false;

        // Reset State
        CbBG.isOn = false;
        CbSFX.isOn = false;

        // Reset UI based on game state
        if (bgChannel == 1)
        {
            SetChannelMute(Vol.BG);
            CbBG.isOn = true;
        }

        if (sfxChannel == 1)
        {
            SetChannelMute(Vol.SFX);
            CbSFX.isOn = true;
        }

        // Enable Toggle Detection
        CbBG.interactable = true;    
        CbSFX.interactable = true;

        // Read once per call, so signing in or out while the panel is open does not update these
        // buttons.
        bool signedIn = Social.localUser.authenticated;

        CmdLeaderboardCredits.interactable = signedIn;
        CmdLeaderboardPayout.interactable = signedIn;
        CmdLeaderboardGamesPlayed.interactable = signedIn;
        CmdAchieve.interactable = signedIn;

        fromActiveGame = fromGame;

        // Buttons
        CmdCurrentGameOverView.interactable = fromGame;

        // Exactly one of the two action buttons is shown, chosen by fromGame.
        CmdBackToMainMenu.SetActive(!fromGame);
        CmdContinueGame.SetActive(fromGame);
    }

    /// <summary>
    /// An absent key is created as 0 without calling AudioManager, so the mixer keeps whatever
    /// LoadVolumesFromPP set. An existing key is applied again through SetChannelMute or
    /// SetChannelUnmute, each of which saves; the final Save covers newly created keys.
    /// </summary>
    void InitializeSettings()
    {
        // Check for preferences
        //   -   If it doesnt exist, assume both to be off
        if (PlayerPrefs.HasKey("PLAYER_MUTE_BG"))
        {
            if (PlayerPrefs.GetInt("PLAYER_MUTE_BG") == 1)
                SetChannelMute(Vol.BG);
            else
                SetChannelUnmute(Vol.BG);
        }
        else
            PlayerPrefs.SetInt("PLAYER_MUTE_BG", 0);

        if (PlayerPrefs.HasKey("PLAYER_MUTE_SFX"))
        {
            if (PlayerPrefs.GetInt("PLAYER_MUTE_SFX") == 1)
                SetChannelMute(Vol.SFX);
            else
                SetChannelUnmute(Vol.SFX);
        }
        else
            PlayerPrefs.SetInt("PLAYER_MUTE_SFX", 0);
        PlayerPrefs.Save();

        hasInitialized = true;
    }

    /// <summary>
    /// Writes the flag before calling the audio helper, so the stored flag changes even when there
    /// is no AudioManager instance. Vol values other than BG and SFX only trigger the Save.
    /// </summary>
    void SetChannelUnmute(Vol v)
    {
        switch (v)
        {
            case Vol.BG:
                {
                    PlayerPrefs.SetInt("PLAYER_MUTE_BG", 0);
                    if (AudioManager._Instance!=null)
                    AudioManager._Instance.BGMute(false);

                } break;

            case Vol.SFX:
                {
                    PlayerPrefs.SetInt("PLAYER_MUTE_SFX", 0);
                    if (AudioManager._Instance != null)
                        AudioManager._Instance.SFXMute(false);

                } break;
        }
        PlayerPrefs.Save();
    }

    void SetChannelMute(Vol v)
    {
        switch (v)
        {
            case Vol.BG:
                {
                    PlayerPrefs.SetInt("PLAYER_MUTE_BG", 1);
                    if (AudioManager._Instance != null)
                        AudioManager._Instance.BGMute(true);
                } break;

            case Vol.SFX:
                {
                    PlayerPrefs.SetInt("PLAYER_MUTE_SFX", 1);
                    if (AudioManager._Instance != null)
                        AudioManager._Instance.SFXMute(true);
                } break;
        }
        PlayerPrefs.Save();
    }

    void Start()
    {
        SettingsVisible = gameObject.activeSelf;
    }

    public void _BGTOGGLE_(bool muteOn)
    {
        PlayCmdSound();

        if (muteOn)
        {
            SetChannelMute(Vol.BG);
        }
        else
        {
            SetChannelUnmute(Vol.BG);
        }
    }

    public void _SFXTOGGLE_(bool muteOn)
    {
        PlayCmdSound();

        if (!hasInitialized)
            InitializeSettings();

        if (muteOn)
        {
            SetChannelMute(Vol.SFX);
        }
        else
        {
            SetChannelUnmute(Vol.SFX);
        }
    }

    /// <summary>
    /// Throws if there is no AudioManager instance or if UISFXArray has no entry at index 0.
    /// </summary>
    private void PlayCmdSound()
    {
        AudioManager._Instance.PlayUISound(0);

    }

    public void _EXITGAME_()
    {
        PlayCmdSound();

        Application.Quit();
    }

    public void _CARDOVERVIEW_()
    {
        PlayCmdSound();        
    }

    public void _DEBUGSETTINGTOGGLE_(bool on)
    {
        PlayCmdSound();
    }

    public void _BACKTOMAINMENU_()
    {
        PlayCmdSound();
        // Only the views are switched; the time scale is left as it is.
        UI.UIez.HideView(UIView.Paused);
        UI.UIez.ShowView(UIView.MainMenu);
    }
}
