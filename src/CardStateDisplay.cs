/*
 * Runs the credit-insert screen and the start of a round. Each insert lowers a local copy of the
 * player's balance and reveals the next card or feature on CardView, up to ten credits. Starting
 * the game builds a GameSet from the count, sets up one to six CardDisplays and the three feature
 * status labels, and stores the cards in play in the static _ActiveCards. During play, the hit
 * callbacks read _GS and _ActiveCards, and at game over the winning cards' scores go to
 * PayoutDetails. Reset must run before inserting, and onStartGameCmdClick must run before the hit
 * callbacks or scoring.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Analytics;
using RenlaRa;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The values count up from Inactive = 0, so Full is 4.
/// </summary>
public enum CardBG
{
    Inactive = 0,
    Basic,//1
    DiagonalNoSuper,
    SuperNoDiagonal,//3
    Full
}


public class CardStateDisplay : MonoBehaviour {

    /// <summary>
    /// Reset points this at onInsertCreditCmdClick. onInsertMaxCmdClick schedules it once per
    /// missing credit, so each delayed step takes the same path as a single button press.
    /// </summary>
    public Action InsertCreditAction;

    /// <summary>
    /// Rebuilt by onStartGameCmdClick to hold the first one to six entries of Cards. The super and
    /// corners hit callbacks loop over it.
    /// </summary>
    public static CardDisplay[] _ActiveCards;

    /// <summary>
    /// Cleared in Reset and again whenever a game starts.
    /// </summary>
    public PayoutDetails payoutObj;

    /// <summary>
    /// True while a batch of delayed inserts from onInsertMaxCmdClick is being delivered. It keeps
    /// the start button off until the tenth credit, and it is cleared once the count reaches ten.
    /// </summary>
    public bool InsertingMax = false;

    #region Classwide Variables

    #region References

    #region Windows/Views - Canvas Panels

    #region Windows

    [Header("UI View Panels/Parts")]
    public GameObject vInsertCredits;
    public GameObject vForcedCardOverviewPanel;
    public GameObject vManualCardOverviewPanel;
    public GameObject vInsertCreditsPanel;

    #endregion Windows

    #endregion Canvas Panels

    #region Button References

    [Header("Command Button References")]
    public Button StartGameCmd;
    public Button CancelGameCmd;
    public Button InsertCreditCmd;
    public Button InsertMaxCmd;
    public Button WatchAdCmd;
    public Button ContinueGameCmd;
    public Button ExitGameCmd;

    #region Text Display Labels

    [Header("Informational Text Display References")]
    public TMP_Text txtMagicStatus;
    public TMP_Text txtCornersStatus;
    public TMP_Text txtSuperStatus;
    public TMP_Text txtMagicStatus2;
    public TMP_Text txtCornersStatus2;
    public TMP_Text txtSuperStatus2;
    public TMP_Text txtCreditsInserted;
    public TMP_Text txtPayout;
    public TMP_Text txtUserCredits;

    #endregion Text Display Labels

    #endregion Button References
    
    #region UI Element Colors




    [Header("Information Text Color Display")]
    public Color InactiveColor;
    public Color LightUpColor;
    public Color ActiveColor;

    /// <summary>
    /// Set only by BasicInit, so the init step in Reset runs once per component.
    /// </summary>
    public bool hasBeenInit = false;

    #endregion UI Element Colors

    #endregion References

    #region Inspector Field(s)

    [Header("UI Card (Pre)view")]
    public CardDisplay[] Cards;

    #endregion Inspector Field(s)

    #region Private Field(s)

    /// <summary>
    /// Created anew on each game start. The hit callbacks read its possible flags, so they depend
    /// on a game having been started.
    /// </summary>
    GameSet _GS;
    /// <summary>
    /// The number of credits on the insert screen, from 0 to 10. InsertCredit never raises it past
    /// 10.
    /// </summary>
    int _CreditsInserted;
    /// <summary>
    /// A local copy of CreditManager.Credits that InsertCredit lowers by one per insert. It is
    /// reloaded from CreditManager in Reset and after a game starts.
    /// </summary>
    int _UserCredits;

    int _UserCreditsRollback;

    #endregion Priavate Field(s)

    public static CardDisplay[] _Cards = null;

    public static bool UIEventInProcess = false;

    #endregion Classwide Variables

    #region Mono Callbacks
    /// <summary>
    /// Prepares the insert screen and must run before any insert, so the counters and the card view
    /// start from zero. The insert buttons are enabled only when the player can cover every
    /// remaining credit up to ten, and disabled otherwise.
    /// </summary>
    public void Reset() {
        InsertingMax = false;
        InsertCreditAction = onInsertCreditCmdClick;
        if (!hasBeenInit) {
            BasicInit();
        }
        StartGameCmd.interactable = false;
        CancelGameCmd.interactable = true;
        payoutObj.Reset();
        CardView.ResetCards();
        _CreditsInserted = 0;
        txtCreditsInserted.text = _CreditsInserted.ToString();
        _UserCredits = CreditManager.Credits;
        _UserCreditsRollback = _UserCredits;
        txtUserCredits.text = _UserCredits.ToString();
        UpdateCreditUI();
        InsertCreditCmd.interactable = InsertMaxCmd.interactable = DoesUserHaveEnoughCredits();
    }

    #endregion Mono Callbacks

    #region Basic Methods
    /// <summary>
    /// Checks that the balance covers every credit still missing up to ten. For example, with 3
    /// inserted, 7 are missing, so a balance of 6 gives false and a balance of 7 gives true.
    /// </summary>
    bool DoesUserHaveEnoughCredits() {
        if((_UserCredits) >= (10-_CreditsInserted)) {
            return true;
        }
        else {
            return false;
        }
    }
    bool DoesUserHaveOneCredit() {
        if(_UserCredits > 0) {
            return true;
        }
        else {
            return false;
        }
    }
    /// <summary>
    /// The balance goes to the shared UI._Instance._playerCredits label, not to txtUserCredits.
    /// </summary>
    public void UpdateCreditUI() {
        txtCreditsInserted.text = _CreditsInserted.ToString();
        UI._Instance._playerCredits.text = _UserCredits.ToString();
    }

    /// <summary>
    /// Credits 1 to 6 each activate one more card. Credits 7 and 8 show corners on the top and
    /// bottom three cards, and credits 9 and 10 show the magic number on the top and bottom three.
    /// </summary>
    public void InsertCredit() {
        // A call when the count is already ten adds nothing. If a max batch is still delivering,
        // the start button is enabled here and the batch flag is cleared.
        if(_CreditsInserted == 10) {
            if (InsertingMax) {
                StartGameCmd.interactable = true;
                InsertingMax = false;
            }
            return;
        }
        // With no balance left, the call logs an error and returns before the count changes.
        if(_UserCredits == 0) {
            Debug.LogError("no funds yet attempt made");
            return;
        }
        else {
            _UserCredits--;
            AudioManager._Instance.PlayUISound(3);
        }

        _CreditsInserted++;
        txtCreditsInserted.text = _CreditsInserted.ToString();
        txtUserCredits.text = _UserCredits.ToString();

        switch(_CreditsInserted) {
            case 1:
                CardView.ActivateNextCard();  // display card 1
                // During a max batch, the start button stays off until the tenth credit.
                if (!InsertingMax) {
                    StartGameCmd.interactable = true;
                }
                break;
            case 2:
                CardView.ActivateNextCard();  // display card 2
                break;
            case 3:
                CardView.ActivateNextCard();  // display card 3
                break;
            case 4:
                CardView.ActivateNextCard();  // display card 4
                break;
            case 5:
                CardView.ActivateNextCard();  // display card 5
                break;
            case 6:
                CardView.ActivateNextCard();  // display card 6
                break;
            case 7:
                CardView.DTop3();             // display corners on Top 3 Cards
                break;
            case 8:
                CardView.DBottom3();          // display corners on Bottom 3 Cards
                break;
            case 9:
                CardView.MNTop3();            // display magicNum on Top 3 Cards
                break;
            case 10:
                CardView.MNBottom3();         // display magicNum on Bottom 3 Cards
             
                // Ten is the cap, so both insert buttons and the ad button are turned off.
                InsertCreditCmd.interactable = false;
                InsertMaxCmd.interactable = false;
                WatchAdCmd.gameObject.SetActive(false);

                if (InsertingMax) {
                    InsertingMax = false;
                }

                StartGameCmd.interactable = true;
                
                // Cancels any delayed inserts that onInsertMaxCmdClick has queued and that have
                // not run yet.
                StopAllCoroutines();  

                break;
        }
    }

    #endregion Basic Methods

    #region GameOver Methods

    /// <summary>
    /// Shows the insert panel again, hides both overview panels and sets all three feature labels
    /// to Inactive. It then scores the active cards and switches to the GameOver view.
    /// </summary>
    public int GameOver_SubmitScore() {
        int finalScore = 0;

        vInsertCreditsPanel.gameObject.SetActive(true);
        vForcedCardOverviewPanel.gameObject.SetActive(false);
        vManualCardOverviewPanel.gameObject.SetActive(false);


        UpdateInformationalText(InfoTxt.Corners, Info.Inactive);
        UpdateInformationalText(InfoTxt.Super, Info.Inactive);
        UpdateInformationalText(InfoTxt.Magic, Info.Inactive);

        // Only cards that detected at least one win are scored. The others keep whatever
        // CardResults held. For example, two winning cards scoring 5 and 12 give a return of 17.
        for (int card = 0; card< CardView.ActiveCardCount; card++) { 
            if (CardView.CardArray[card].SearchDisk.ListOfDetectedWins.Count > 0) {
                int score = CardView.CardArray[card].DetermineFinalCardScore();
                // The int overload stores the score in the static CardResults, so it outlives the
                // card objects.
                PayoutDetails.WriteCardPayout(card, score);
               
                finalScore += score;
            }
        }

        UI.UIez.ShowView(UIView.GameOver);
        return finalScore;
    }

    /// <summary>
    /// Marks super as hit on every active card where it was possible. The card sprite becomes the
    /// full version when the diagonal feature is on, and the super-only version otherwise. The
    /// label changes only if the GameSet allows super lines.
    /// </summary>
    public void onSuperLineLiteHitInGame() {
        foreach (CardDisplay item in _ActiveCards) {
            if (item.superPossible) {
                item.superHit = true;
                if (item.DiagonalFeature.Activated) {
                    item.cardImage.sprite = item.sprite_Full;
                }
                else {
                    item.cardImage.sprite = item.Sprite_SuperNoDiagonals;
                }
            }
        }

        if(_GS.isSuperLinesPossible) {
            UpdateInformationalText(InfoTxt.Super, Info.Active);
        }
    }

    /// <summary>
    /// Sets both labels of one feature to the text and color for the given state. Unhandled enum
    /// values leave the labels as they are.
    /// </summary>
    public void UpdateInformationalText(InfoTxt item, Info info, int MagicNum = -1) {
        switch(item) {
            case InfoTxt.Super:
                switch(info) {
                    case Info.Active:
                        txtSuperStatus.text = "Enabled";
                        txtSuperStatus.color = ActiveColor;
                        txtSuperStatus2.text = "Enabled";
                        txtSuperStatus2.color = ActiveColor;
                        break;
                    case Info.RollOver:
                        txtSuperStatus.text = "Roll-Over Light Enabled";
                        txtSuperStatus2.text = "Roll-Over Light Enabled";
                        txtSuperStatus.color = LightUpColor;
                        txtSuperStatus2.color = LightUpColor;
                        break;
                    case Info.Inactive:
                        txtSuperStatus.text = "Inactive";
                        txtSuperStatus2.text = "Inactive";
                        txtSuperStatus.color = InactiveColor;
                        txtSuperStatus2.color = InactiveColor;
                        break;
                }
                break;
            case InfoTxt.Magic:
                switch(info) {
                    case Info.Active:
                        // MagicNum defaults to -1, so a Magic call without it shows -1. For
                        // example, RollOver with 7 reads "Land In Hole 7 To Activate".
                        txtMagicStatus.text = "Active (" + MagicNum.ToString() + ")";
                        txtMagicStatus.color = ActiveColor;
                        txtMagicStatus2.text = "Active (" + MagicNum.ToString() + ")";
                        txtMagicStatus2.color = ActiveColor;
                        break;
                    case Info.RollOver:
                        txtMagicStatus.text = "Land In Hole " + MagicNum.ToString() + " To Activate";
                        txtMagicStatus.color = LightUpColor;
                        txtMagicStatus2.text = "Land In Hole " + MagicNum.ToString() + " To Activate";
                        txtMagicStatus2.color = LightUpColor;
                        break;
                    case Info.Inactive:
                        txtMagicStatus.text = "Inactive";
                        txtMagicStatus.color = InactiveColor;
                        txtMagicStatus2.text = "Inactive";
                        txtMagicStatus2.color = InactiveColor;
                        break;
                }
                break;
            case InfoTxt.Corners:
                switch(info) {
                    case Info.Active:
                        txtCornersStatus.text = "Enabled";
                        txtCornersStatus.color = ActiveColor;
                        txtCornersStatus2.text = "Enabled";
                        txtCornersStatus2.color = ActiveColor;
                        break;
                    case Info.RollOver:
                        txtCornersStatus.text = "Roll-Over Light Enabled";
                        txtCornersStatus2.text = "Roll-Over Light Enabled";
                        txtCornersStatus.color = LightUpColor;
                        txtCornersStatus2.color = LightUpColor;
                        break;
                    case Info.Inactive:
                        txtCornersStatus.text = "Inactive";
                        txtCornersStatus2.text = "Inactive";
                        txtCornersStatus.color = InactiveColor;
                        txtCornersStatus2.color = InactiveColor;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Sets cornersHit on the active cards where corners were possible. Unlike the super callback,
    /// it does not change any sprite.
    /// </summary>
    public void onCornersLiteHitInGame() {
        foreach(CardDisplay item in _ActiveCards) {
            if (item.cornersPossible == true) {
                item.cornersHit = true;
            }
        }
        if (_GS.isCornersPossible) {
            UpdateInformationalText(InfoTxt.Corners, Info.Active);
        }

    }

    /// <summary>
    /// The label changes only when the GameSet has the magic number, but CardView.MagicNumHit is
    /// set in every case.
    /// </summary>
    public void onMagicNumberHitInGame() {
        if (_GS.isMagicNumber[0]) {
            UpdateInformationalText(InfoTxt.Magic, Info.Active, _GS.MagicNumberValue);
        }
    
        CardView.MagicNumHit = true;
    }

    #endregion GameOver Methods

    #region UI Events Methods

    #region Button Events
    void ReplaceInsertMaxButtonWithShowAdButton() {
        Debug.Log("Should only see this if player has between 0-9 credits, will replace insert max button with show ad button");
    }

    /// <summary>
    /// Locks all three buttons, then queues one delayed InsertCreditAction for each missing credit.
    /// The start button comes back only through InsertCredit once the count reaches ten.
    /// </summary>
    public void onInsertMaxCmdClick() {
        StopAllCoroutines();
        InsertMaxCmd.interactable = false;
        InsertCreditCmd.interactable = false;
        StartGameCmd.interactable = false;
        InsertingMax = true;

        if (Time.timeScale == 0.0f) { // if the game is paused when you pressed this somehow.. by force the game unpauses.
            // onStartGameCmdClick checks for this exact value of 2 and turns it back to 0.
            Time.timeScale = 2.0f;
        }
       
        // The delays grow by 0.75 per remaining credit. For example, with 7 inserted, i runs 3, 2,
        // 1, giving delays of about 1.51, 0.76 and 0.0075.
        for (int i = (10 - _CreditsInserted); i > 0; --i) {
            StartCoroutine(GameUI.WaitForSecondsToCallSomeAction(InsertCreditAction, ((i - 0.99f) * 0.75f)));
        }

    }

    /// <summary>
    /// Also serves as InsertCreditAction, so the max batch runs through this same check.
    /// </summary>
    public void onInsertCreditCmdClick() {
        InsertCredit();
        // InsertCredit returns early at ten, so this block also restores the locked state when a
        // press comes after the count is full.
        if (_CreditsInserted >= 10) {
            _CreditsInserted = 10;
            txtCreditsInserted.text = _CreditsInserted.ToString();
            InsertCreditCmd.interactable = false;
            InsertMaxCmd.interactable = false; // and they should be.
            StartGameCmd.interactable = true;
        }
    }

    /// <summary>
    /// Nothing is refunded here, because inserts only lowered the local _UserCredits, and Reset
    /// reloads it from CreditManager.
    /// </summary>
    public void onCancelCmdClick() {
        UI.UIez.PerformCommonUITrans(UITransEnum.InsertCredits_2_MainMenu);
    }

    public void onStartGameCmdClick() {
        // requires exit credit insert mode and go to playing game view

        if (Time.timeScale == 2.0f) {
            Time.timeScale = 0.0f;
        }
       

        // Both analytics events report the inserted credit count.
        AnalyticsEvent.LevelStart(_CreditsInserted);
        AnalyticsEvent.ItemSpent(AcquisitionType.Soft, "StartedGame", _CreditsInserted, "Credit", "Currency");

        payoutObj.Reset();

        // The GameSet is built from the inserted count, and every later feature flag in this
        // method is read from it.
        _GS = new GameSet(_CreditsInserted);

        GameDefinition._Instance.CommitGame(_GS, false); // commits the new GameSet and spends the inserted credits

        CardDisplay[] FirstCards = { Cards[0], Cards[1], Cards[2] };
        CardDisplay[] LastCards = { Cards[3], Cards[4], Cards[5] };

        CardView[] FirstCardView = { CardView.CardArray[0], CardView.CardArray[1], CardView.CardArray[2] };
        CardView[] LastCardView = { CardView.CardArray[3], CardView.CardArray[4], CardView.CardArray[5] };

        // The number of visible cards is the credit count clamped to 1..6, so 4 credits show 4
        // cards and 10 credits show 6.
        CardView.IsolateActiveCards(Mathf.Clamp(_GS.CreditsDeposited,1,6)); // adjusting the visibility
        

        // Duplicate it to all the cards in the cardView so the cardView can do what it's suppose to (and so we don't need to track independent features)
        // ****Based on the number of credits deposited, we will want to show certain cards more than once, and occasionally negate particular features (we want the bonus cards to NOT have these features)
        // We have a max of 6 cards displayable at all times.
        bool isCornersOn = _GS.isCornersActive;
        bool isSuperLinesOn = _GS.isSuperLinesActive;


        bool isCornersPossible = _GS.isCornersPossible;
        bool isSuperLinesPossible = _GS.isSuperLinesPossible;
 
        // ON THE TOP ROW, ACTIVATES THE TURNED-ON FEATURES. Adjust the data manually based on the GameSet.
        if(isSuperLinesPossible) {
            if (isSuperLinesOn) {
                UpdateInformationalText(InfoTxt.Super, Info.Active);
                CardView.SetSLStateAll(false); // completely terminate super lite lines on all cards
            }
            else {
                CardView.SetSLStateAll(true);
                UpdateInformationalText(InfoTxt.Super, Info.RollOver);
            }
        }
        else {
            UpdateInformationalText(InfoTxt.Super, Info.Inactive);
        }
        

        {
           
            // Corners follow the same three-way choice as super lines, using SetCStateAll.
            if (isCornersPossible) {
                if (isCornersOn) {
                    CardView.SetCStateAll(false);
                    UpdateInformationalText(InfoTxt.Corners, Info.Active);
                }
                else {
                    CardView.SetCStateAll(true);
                    UpdateInformationalText(InfoTxt.Corners, Info.RollOver);
                }
            }
            else {
                UpdateInformationalText(InfoTxt.Corners, Info.Inactive);
            }

        }
        
        if (_GS.isMagicNumber[0]) {
            // The magic number is pushed to every card view as the roll-over target; the inserts
            // already lit the feature on the cards the credits paid for.
            CardView.SetMagicNumber(_GS.MagicNumberValue);
            UpdateInformationalText(InfoTxt.Magic, Info.RollOver, _GS.MagicNumberValue);
        }
        else {
            UpdateInformationalText(InfoTxt.Magic, Info.Inactive);
        }

        // Send the whole CardDisplay Array of cards active to the UISys so that it will know what to send to the CardScanner for WinningPattern Searching
        switch (_GS.CreditsDeposited) {
            case 1:
                Cards[0].SetupCardForGame(true, false, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                _ActiveCards = new CardDisplay[]{ Cards[0] };
                break;
            case 2: 
                Cards[0].SetupCardForGame(true, false, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                Cards[1].SetupCardForGame(true, false, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                _ActiveCards = new CardDisplay[] { Cards[0], Cards[1] };
                break;
            case 3:
                Cards[0].SetupCardForGame(true, false, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                Cards[1].SetupCardForGame(true, false, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                Cards[2].SetupCardForGame(true, false, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                _ActiveCards = new CardDisplay[] { Cards[0], Cards[1], Cards[2] };
                break;
            case 4:
                Cards[0].SetupCardForGame(true, false, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                Cards[1].SetupCardForGame(true, false, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                Cards[2].SetupCardForGame(true, false, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                Cards[3].SetupCardForGame(true, false, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                _ActiveCards = new CardDisplay[] { Cards[0], Cards[1], Cards[2], Cards[3] };
                break;
            case 5:
                Cards[0].SetupCardForGame(true, false, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                Cards[1].SetupCardForGame(true, false, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                Cards[2].SetupCardForGame(true, false, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                Cards[3].SetupCardForGame(true, false, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                Cards[4].SetupCardForGame(true, false, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                _ActiveCards = new CardDisplay[] { Cards[0], Cards[1], Cards[2], Cards[3], Cards[4] };
                break;
            case 6:
                foreach (CardDisplay item in Cards) {
                    item.SetupCardForGame(true, false, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                    _ActiveCards = new CardDisplay[] { Cards[0], Cards[1], Cards[2], Cards[3], Cards[4], Cards[5] };
                }
                break;
            case 7:
                // At 7 credits, only the first three cards get the second flag, matching insert
                // step 7. At 8 credits, all six get it, matching step 8.
                foreach (CardDisplay item in FirstCards) {
                    item.SetupCardForGame(true, true, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible); 
                }
                foreach (CardDisplay item in LastCards) {
                    item.SetupCardForGame(true, false, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                }
                _ActiveCards = new CardDisplay[] { Cards[0], Cards[1], Cards[2], Cards[3], Cards[4], Cards[5] };
                break;
            case 8:
                foreach (CardDisplay item in Cards) {
                    item.SetupCardForGame(true, true, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                }
                _ActiveCards = new CardDisplay[] { Cards[0], Cards[1], Cards[2], Cards[3], Cards[4], Cards[5] };
                break;
            case 9:
                // Counts 9 and 10 turn on the third flag in the same top-three, then all-six
                // order, and pass the magic number value. The other cards get -1.
                foreach (CardDisplay item in FirstCards) { 
                    item.SetupCardForGame(true, true, true, _GS.MagicNumberValue, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);

                }
                foreach (CardDisplay item in LastCards) {
                    item.SetupCardForGame(true, true, false, -1, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);

                }
                _ActiveCards = new CardDisplay[] { Cards[0], Cards[1], Cards[2], Cards[3], Cards[4], Cards[5] };
                break;
            case 10:
                foreach (CardDisplay item in Cards) {
                    item.SetupCardForGame(true, true, true, _GS.MagicNumberValue, _GS.isCornersActive, _GS.isSuperLinesActive, _GS.isCornersPossible, _GS.isSuperLinesPossible);
                }
                _ActiveCards = new CardDisplay[] { Cards[0], Cards[1], Cards[2], Cards[3], Cards[4], Cards[5] };
                break;
        }

        // once everything is all loaded and prepared, we simply go into activePlay mode and begin the game.
        OnShowForcedPanelButtons();

        // Clears the insert count and reloads the balance from CreditManager, so the next insert
        // screen starts from the committed totals.
        _CreditsInserted = 0;
        _UserCredits = CreditManager.Credits;
        txtUserCredits.text = _UserCredits.ToString();
        txtCreditsInserted.text = _CreditsInserted.ToString();
        UpdateCreditUI();
        UI.UIez.MakePauseButtonVisible();


    }

    /// <summary>
    /// Sets the GameHitReportCard flags to waiting and not processing before moving to the playing
    /// view.
    /// </summary>
    public void onContinueCmdClick() {
        // requires exit credit insert mode and go to playing game view
        //the GameUI class just needs to recognize that this button has been pressed
       
        GameHitReportCard.WaitingOnGame = true;
        GameHitReportCard.ProcessingResult = false;

        UI.UIez.PerformCommonUITrans(UITransEnum.InsertCredits_2_PlayingGame);
    }

    /// <summary>
    /// Application.Quit has no effect when running inside the Unity editor.
    /// </summary>
    public void onExitGameCmdClick() {
        Application.Quit();
    }

    #endregion Button Events

    #region Init Method
    /// <summary>
    /// Called from Reset the first time only, guarded by hasBeenInit.
    /// </summary>
    public void BasicInit() {
        hasBeenInit = true;
    }
    #endregion Init Method

    #region Ad Handling Stuff
    /// <summary>
    /// Hands control to UI._Instance to start watching an ad.
    /// </summary>
    public void OnWatchAdCmdClick() {
        UI._Instance.startWatchAdFlow();
    }
    #endregion Ad Handling Stuff

    #endregion UI Events Methods

    #region Done Methods To Handle Various UI Panel Visibility
    /// <summary>
    /// Each of these three methods turns on exactly one of the forced overview, manual overview and
    /// insert-credits panels, and turns off the other two.
    /// </summary>
    public void OnShowForcedPanelButtons() {
        vForcedCardOverviewPanel.SetActive(true);
        vInsertCreditsPanel.SetActive(false);
        vManualCardOverviewPanel.SetActive(false);

    }

    public void OnShowManualPanelButtons() {
        vForcedCardOverviewPanel.SetActive(false);
        vInsertCreditsPanel.SetActive(false);
        vManualCardOverviewPanel.SetActive(true);
    }

    public void OnShowInsertCreditsButtons() {
        vForcedCardOverviewPanel.SetActive(false);
        vInsertCreditsPanel.SetActive(true);
        vManualCardOverviewPanel.SetActive(false);
    }



    #endregion Done Methods To Handle Various UI Panel Visibility
}
