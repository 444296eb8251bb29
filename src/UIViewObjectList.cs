/*
 * Holds the screen registry and the screen transitions that UI calls. UIViewObjectList wraps a
 * dictionary from UIView to GameObject behind IDictionary. It also keeps a second dictionary of
 * top-bar parts switched on or off together, plus references to the game controller, card display,
 * ad manager and Play Games helper that the transitions use. PerformCommonUITrans maps each
 * UITransEnum value to a fixed set of view, part, time-scale and game-state changes. WaitUtilities
 * supplies coroutines that show or hide a view after a delay, and UIViewObject pairs one view with
 * its object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;

//  Serializable dictionary per "Resolution 14: Dictionaries are Not Visible With Unity's Serialization, p. 66 of 69, Game Architecture in 19 Resolutions
[System.Serializable]
public class UIViewObject
{
    /// <summary>
    /// Copy of the view's enum name, set in the constructor.
    /// </summary>
    [SerializeField]
    private string Name;
    public UIView View;
    public GameObject GObj;

    public UIViewObject(UIView view, GameObject gobj)
    {
        this.View = view;
        this.GObj = gobj;
        this.Name = this.View.ToString();
    }

    /// <summary>
    /// Reads activeSelf, the object's own flag, so a view under an inactive parent can report true
    /// while not visible.
    /// </summary>
    public bool Active
    {
        set
        {
            this.GObj.SetActive(value);
        }
        get
        {
            return this.GObj.activeSelf;
        }
    }
}

public class WaitUtilities
{

    /// <summary>
    /// Waits in scaled time, then hides the view and, unless hideuiparts is false, the top-bar
    /// parts.
    /// </summary>
    public static System.Collections.IEnumerator WaitForSecondsHideUIView(UIViewObjectList caller, UIView ui, float wait = 0.5f, bool hideuiparts = true)
    {
        yield return new WaitForSeconds(wait);
        caller.HideView(ui);
        if (hideuiparts)
        {
            caller.SetUIPartsActive(false);
        }
        yield break;
    }

    public static System.Collections.IEnumerator WaitForSecondsToShowUIView(UIViewObjectList caller, UIView ui, float wait = 0.5f, bool showUIparts = true)
    {
        yield return new WaitForSeconds(wait);
        caller.ShowView(ui);
        if (showUIparts)
        {
            caller.SetUIPartsActive(true);
        }
        yield break;
    }
    /// <summary>
    /// Calls the action once immediately, then once per wait until CreditsInserted reaches 10.
    /// Starting at 7 gives 4 calls; starting at 10 or above gives only the first. The counter is a
    /// by-value copy, so the caller's variable is unchanged.
    /// </summary>
    public static System.Collections.IEnumerator WaitForHalfsecondToInsertOneCredit(System.Action InsertCreditAction, int CreditsInserted, float wait = 0.5f)
    {
        InsertCreditAction();
        while (CreditsInserted < 10)
        {
            yield return new WaitForSeconds(wait);
            InsertCreditAction();
            CreditsInserted++;
        }

        yield break;
    }
}

/// <summary>
/// Dictionary wrapper from view to screen object, with the part list and the shared references the
/// transitions need.
/// </summary>
public class UIViewObjectList : IDictionary<UIView, GameObject>
{
    /// <summary>
    /// Text copies of the player's name and credits, written by UI.InitPlayerData.
    /// </summary>
    public static string USERNAME = "Player";
    public static string CREDITS = "0";

    public GameObject PauseButton;
    public CardStateDisplay cardStateDisplay;
    public GameController gameController;

    /// <summary>
    /// Game set held between _WriteGS and _ConsumeGS.
    /// </summary>
    public GameSet _GS;
    public PlayServicesHelper PlayGamesServices;
    //  The dictionary that drives the IDictionary methods
    private Dictionary<UIView, GameObject> _InternalList;
    /// <summary>
    /// Top-bar parts; UI.InitUI replaces this with its own four-entry dictionary.
    /// </summary>
    public Dictionary<UIViewParts, GameObject> InternalPartList;

    public JalriRoAdManager AdUtil;


    /// <summary>
    ///  Instantiated in Awake(), Class UI, Game_UI Prefab
    /// </summary>
    public UIViewObjectList()
    {
        _InternalList = new Dictionary<UIView, GameObject>();
        InternalPartList = new Dictionary<UIViewParts, GameObject>();
    }

    /// <summary>
    /// Uses the given parts dictionary itself, not a copy. The shared USERNAME takes the platform
    /// name only while it is still Player and the local user is authenticated.
    /// </summary>
    public UIViewObjectList(Dictionary<UIViewParts, GameObject> UIParts)
    {
        _InternalList = new Dictionary<UIView, GameObject>();
        InternalPartList = UIParts;

        if (USERNAME == "Player" && Social.localUser.authenticated)
        {
            USERNAME = Social.localUser.userName;
        }
    }

    //  For Serialization(part of resolution)
    [SerializeField]
    public Dictionary<UIView, GameObject> D
    {
        // Hands out the live internal dictionary; the setter replaces it outright, bypassing the
        // duplicate check in Add.
        get
        {
            return _InternalList;
        }
        set
        {
            _InternalList = value;
        }
    }



    #region Internal UI Helpers
    /// <summary>
    /// Only the first call stores the helper, and it also makes that helper
    /// PlayServicesHelper._Instance if it is not already. Later calls are ignored.
    /// </summary>
    public void SetPlayServicesReference(PlayServicesHelper god)
    {
        if (PlayGamesServices == null)
        {
            PlayGamesServices = god;
            if (PlayServicesHelper._Instance != god)
            {
                PlayServicesHelper._Instance = god;
            }
        }
    }
    public void MakePauseButtonVisible()
    {
        PauseButton.SetActive(true);
    }
    public void MakePauseButtonInvisible()
    {
        PauseButton.SetActive(false);
    }

    /// <summary>
    /// Only in the NewResult state, schedules the InsertCredits view four seconds out through the
    /// UI singleton, so UI._Instance must exist.
    /// </summary>
    public void ReportNewResult()
    {
        if (gameController.GameState == GameState.NewResult)
        {
            UI._Instance.DelayUIViewCoroutine(UIView.InsertCredits, 4f);
        }
    }
    #endregion

    #region IDictionary Implementation

    /// <summary>
    /// Reading a missing key throws KeyNotFoundException; writing adds or replaces.
    /// </summary>
    public GameObject this[UIView key]
    {
        get
        {
            return _InternalList[key];
        }
        set
        {
            if (_InternalList.ContainsKey(key))
            {
                _InternalList[key] = value;
            }
            else
            {
                _InternalList.Add(key, value);
            }
        }
    }

    public ICollection<UIView> Keys => _InternalList.Keys;

    public ICollection<GameObject> Values => _InternalList.Values;

    public int Count => _InternalList.Count;

    public bool IsReadOnly => ((System.Collections.IDictionary)this._InternalList).IsReadOnly;

    /// <summary>
    /// Unlike Dictionary.Add, an existing key is left unchanged instead of throwing, so the first
    /// registration wins.
    /// </summary>
    public void Add(UIView key, GameObject value)
    {
        if (!_InternalList.ContainsKey(key))
        {
            _InternalList.Add(key, value);
        }
    }

    public void Add(KeyValuePair<UIView, GameObject> item)
    {
        if (!_InternalList.ContainsKey(item.Key))
        {
            _InternalList.Add(item.Key, item.Value);
        }
    }

    public void Clear()
    {
        _InternalList.Clear();
    }

    /// <summary>
    /// True only when the key exists and maps to the same object.
    /// </summary>
    public bool Contains(KeyValuePair<UIView, GameObject> item)
    {
        if (_InternalList.ContainsKey(item.Key) && _InternalList[item.Key] == item.Value)
        {
            return true;
        }
        return false;
    }

    public bool ContainsKey(UIView key)
    {
        if (_InternalList.ContainsKey(key))
        {
            return true;
        }
        return false;
    }

    public void CopyTo(KeyValuePair<UIView, GameObject>[] array, int arrayIndex)
    {
    }

    public IEnumerator<KeyValuePair<UIView, GameObject>> GetEnumerator()
    {
        return this._InternalList.GetEnumerator();
    }

    public bool Remove(UIView key)
    {
        return _InternalList.Remove(key);
    }

    /// <summary>
    /// Removes by key alone; the value in item is not compared.
    /// </summary>
    public bool Remove(KeyValuePair<UIView, GameObject> item)
    {
        return _InternalList.Remove(item.Key);
    }

    /// <summary>
    /// Returns false both for a missing key and for a key mapped to null.
    /// </summary>
    public bool TryGetValue(UIView key, out GameObject value)
    {
        _InternalList.TryGetValue(key, out value);
        return (value != null);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this._InternalList.GetEnumerator();
    }



    #endregion

    #region View Helpers

    /// <summary>
    /// Counts views whose own active flag is set, skipping Loading by default.
    /// </summary>
    public int _GetActiveCount(bool ignoreLoading = true)
    {
        int count = 0;
        foreach (UIView currKey in Keys)
        {
            if (ignoreLoading && currKey == UIView.Loading)
            {
                Debug.Log((count + 1) + "COunt if loading not ignored");
                continue;
            }
            if (_InternalList[currKey].activeSelf)
            {
                count++;
            }
        }
        Debug.Log("Count result: " + count);

        return count;
    }

    /// <summary>
    /// Returns the first active view's GameObject typed as object. Which view comes first follows
    /// the dictionary's enumeration order, not any priority.
    /// </summary>
    public object _GetKeyOfFirstActiveObject(bool ignoreLoading = true)
    {
        foreach (UIView currKey in Keys)
        {
            if (ignoreLoading && currKey == UIView.Loading)
            {
                continue;
            }

            if (_InternalList[currKey].activeSelf)
            {

                return _InternalList[currKey];
            }

        }
        return null;
    }

    /// <summary>
    /// Returns UIView.None when no counted view is active.
    /// </summary>
    public UIView _GetKeyOfFirstActiveView(bool ignoreLoading = true)
    {
        foreach (UIView currKey in Keys)
        {
            if (ignoreLoading && currKey == UIView.Loading)
            {
                continue;
            }

            if (_InternalList[currKey].activeSelf)
            {
                return currKey;
            }

        }
        return UIView.None;
    }

    /// <summary>
    /// Same search as _GetKeyOfFirstActiveObject, typed as GameObject; null when none is active.
    /// </summary>
    public GameObject _GetKeyOfFirstActiveGameObj(bool ignoreLoading = true)
    {
        foreach (UIView currKey in Keys)
        {
            if (ignoreLoading && currKey == UIView.Loading)
            {
                continue;
            }
            if (_InternalList[currKey].activeSelf)
            {

                return _InternalList[currKey];
            }

        }
        return null;
    }

    /// <summary>
    /// Null arguments leave the current reference in place.
    /// </summary>
    public void SetOtherRefs(CardStateDisplay c = null, GameController gc = null)
    {
        if (c != null)
        {
            cardStateDisplay = c;
        }
        if (gc != null)
        {
            gameController = gc;
        }
    }

    public void _WriteGS(GameSet gs)
    {
        _GS = gs;
    }
    /// <summary>
    /// Reading does not clear _GS, so repeated calls return the same set.
    /// </summary>
    public GameSet _ConsumeGS()
    {
        return _GS;
    }

    /// <summary>
    /// HideView and ShowView both throw KeyNotFoundException for a view not registered, such as the
    /// store panel that UI toggles directly.
    /// </summary>
    public void HideView(UIView v)
    {
        this[v].SetActive(false);
    }

    public void ShowView(UIView v)
    {
        _InternalList[v].SetActive(true);
    }

    #endregion

    #region  Common Transitions Helper

    /// <summary>
    /// Applies one named screen change and always returns true. The MainMenu_2_MainmenuOptions and
    /// both ExternalAd values do nothing.
    /// </summary>
    public bool PerformCommonUITrans(UITransEnum trans)
    {
        switch (trans)
        {
            case UITransEnum.None_2_Loading:
                // Play Games setup starts before the loading screen shows, so PlayGamesServices
                // must already be set.
                PlayGamesServices.InitGooglePlayStuff();
                SetUIPartsActive(true);
                ShowView(UIView.Loading);

                break;
            case UITransEnum.None_2_AppPolicy:
                AnalyticsEvent.ScreenVisit("App Policy");
                ShowView(UIView.AppPolicy);
                break;
            case UITransEnum.AppPolicy_2_Loading:
                PlayGamesServices.InitGooglePlayStuff();
                ShowView(UIView.Loading);
                break;
            case UITransEnum.Loading_2_MainMenu:
                AnalyticsEvent.GameStart();
                AnalyticsEvent.ScreenVisit("Main Menu");

                ShowView(UIView.MainMenu);
                break;
            case UITransEnum.MainMenu_2_InsertCredits:
                AnalyticsEvent.ScreenVisit("Insert Credits");

                ShowView(UIView.InsertCredits);
                cardStateDisplay.Reset();
                HideView(UIView.MainMenu);
                break;
            case UITransEnum.MainMenu_2_MainmenuOptions:
                break;
            case UITransEnum.MainMenu_2_ExternalAd:

                break;
            case UITransEnum.InsertCredits_2_ExternalAd:

                break;
            case UITransEnum.InsertCredits_2_PlayingGame:
                // Hides every view and the top bar, then runs time at 1.4. A finished game
                // restarts from Prepare; otherwise play continues at BallPrep and the static
                // WaitingTillNewResultIsProcessed flag is cleared.
                HideAll(true);
                Time.timeScale = 1.4f;
                if (gameController.GameState == GameState.GameOver)
                {
                    gameController.ChangeGameState(GameState.Prepare);
                }
                else
                {
                    gameController.ChangeGameState(GameState.BallPrep);
                    GameController.WaitingTillNewResultIsProcessed = false;
                }
                break;
            // Reuses the InsertCredits view for the card panel and sets the time scale to 0.
            case UITransEnum.PlayingGame_2_Card:
                SetUIPartsActive(true);
                ShowView(UIView.InsertCredits);
                cardStateDisplay.OnShowForcedPanelButtons();
                Time.timeScale = 0f;
                break;
            case UITransEnum.Card_2_GameOver:
                SetUIPartsActive(true);
                ShowView(UIView.GameOver);
                break;
            case UITransEnum.InsertCredits_2_MainMenu:
                AnalyticsEvent.ScreenVisit("Main Menu (From Insert)");
                cardStateDisplay.Reset();
                ShowView(UIView.MainMenu);
                HideView(UIView.InsertCredits);
                break;
            case UITransEnum.GameOver_2_MainMenu:
                AnalyticsEvent.ScreenVisit("Main Menu");
                cardStateDisplay.Reset();
                cardStateDisplay.OnShowInsertCreditsButtons();
                HideView(UIView.GameOver);
                ShowView(UIView.MainMenu);
                // Needs AdUtil, which UI.InitUI assigns.
                AdUtil.ShowAd();
                break;
            case UITransEnum.InsertCredits_2_GameOver:
                AnalyticsEvent.ScreenVisit("Payout Details");
                AnalyticsEvent.LevelComplete(0);
                HideView(UIView.InsertCredits);
                SetUIPartsActive(true);
                // The GameOver view is not shown here; the payout object processes the result and
                // shows its own UI.
                cardStateDisplay.payoutObj.BeginProcessingAndThenShowUI();
                break;
            case UITransEnum.Playing_2_PausedView:
                Time.timeScale = 0f;
                ShowView(UIView.Paused);
                MakePauseButtonInvisible();
                SetUIPartsActive(true);
                break;
            // The time scale stays at 0 here; UI._UNPAUSEGAME_ restores it.
            case UITransEnum.Paused_2_Playing:
                HideView(UIView.Paused);
                SetUIPartsActive(false);
                MakePauseButtonVisible();
                break;


            default:
                break;
        }

        return true;
    }

    #endregion

    #region UI Parts(top panel)

    /// <summary>
    /// With hideuiparts false, every view, Loading included, is hidden. With true, the loop skips
    /// Loading, then the parts are hidden and Loading goes last. Either way all views end inactive.
    /// </summary>
    public void HideAll(bool hideuiparts = false)
    {
        foreach (UIView currKey in Keys)
        {
            if (hideuiparts && currKey == UIView.Loading)
            {
                continue;
            }
            _InternalList[currKey].SetActive(false);
        }
        if (hideuiparts)
        {
            SetUIPartsActive(false);
            _InternalList[UIView.Loading].SetActive(false);
        }
    }

    /// <summary>
    /// Sets every registered part to the same state; an empty part list does nothing.
    /// </summary>
    public void SetUIPartsActive(bool active = true)
    {
        if (active)
        {
            foreach (GameObject go in InternalPartList.Values)
            {
                go.SetActive(true);
            }
        }
        else
        {
            foreach (GameObject go in InternalPartList.Values)
            {
                go.SetActive(false);
            }
        }
    }

    #endregion
}
