using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

//  States that influence the features of the card(magic, corners, etc)
public enum FeatureState
{
    None = 0,
    PlayerCanActivate,
    Inactive,
    FullyActive,
    Disabled,
    Active
}
//      Used to center a card in game and display card messages
//        (player using magic, player winning, card winning, new card coming in, etc
public enum CardState
{
    Null = 0,
    PreviewReady,
    NotActivated,
    Ready,
    GameOver,
}
//  Used internally in a CardView Object
/// <summary>
/// ChangeFeatureState switches on these values.
/// </summary>
public enum CardFeature
{
    None = 0,
    Magic,
    SuperLines,
    Corners,
    Diaganols
}

/// <summary>
/// One of six player cards, or the large mirror card when CardId is 99. Static members hold state
/// shared by all cards.
/// </summary>
public class CardView : MonoBehaviour {
    //static values - should only be accessed from the card view class
    public static int MagicNumValue = -1;
    public static int CardsInPlay = 0; //obsolete
    public static bool MagicNumHit = false;
    /// <summary>
    /// Slot CardId - 1. Static helpers that loop over this array need all six slots filled.
    /// </summary>
    public static CardView[] CardArray = new CardView[6]; //stores a reference to all 6 card views, initialized on Awake()
    public static List<CardView> AC;
    public static int ActiveCardCount = 0;
    public static bool CornerRollOverLit = false;
    public static bool SuperRollOverLit = false;

    public TMP_Text CardTitle; //card title (OBSOLETE/USELESS, won't be displayed)
    public int CardId; //card index value (1 -6)
    public GameObject NumHolder; //game object that holds all the NumBalls (Numbers) that make up the card
    public Image CardSprite; //image element of the card
    public CardDefinition CardDef; //defines the layout for this card
    public Sprite InactiveCardSprite; //image for inactive card
    public Sprite ActiveCardSprite; //image for active card
    public bool DiagonalActive = false; //check for whether diagonal features are active
    public bool MagicNumberActive = false; //check for whether magic number feature is active
    public CardSearchDisk SearchDisk; //search disk for checking win states
    public CardScoreDisk ScoreDisk; //score disk for checking points value of win states

    private bool _CardActive; //holder for current CardActive state
    /// <summary>
    /// The setter only swaps the card sprite. It has no other side effect.
    /// </summary>
    public bool CardActive {
        get { return _CardActive; }
        set
        {
            if (!value)
            {
                CardSprite.sprite = InactiveCardSprite;
            }
            else
            {
                CardSprite.sprite = ActiveCardSprite;
            }

            _CardActive = value;
        }
    }//getter/setter for CardActive state

    //card view features
    public Feature SL; //superline feature
    public Feature C; //corners feature
    public Feature MN; //magic number feature
    public Feature D; //diagonals feature

    //cardview feature related
    public int CornersActive = -1; //var for whether corners feature is active
    public int SuperlineActive = -1; //var for whether superlines feature is active


    //card view colors for features
    [Header("Card Feature State Colors")]
    public Color SL_Disabled;
    public Color SL_Inactive;
    public Color SL_Active;
    public Color C_Disabled;
    public Color C_Inactive;
    public Color C_Active;
    public Color MN_Disabled;
    public Color MN_Inactive;
    public Color MN_Active;
    public Color D_Disabled;
    public Color D_Inactive;
    public Color D_Active;

    //card number holders, showing which numbers are on the card (Static - should remain static)
    [Header("Card Numbers (Game Object References)")]
    public CardNumView[] Row0;
    public CardNumView[] Row1;
    public CardNumView[] Row2;
    public CardNumView[] Row3;
    public CardNumView[] Row4;

    //2D array for accessing number views
    public CardNumView[][] CN;

    private bool isInitialized = false; //define whether or not a card is finished initializing

    private void Awake()
    {
        //initialize card holder list
        if(AC == null)
        {
            AC = new List<CardView>();
        }


        // Skips setup when InitializeCard or InitializeLargeCard has already run on this object.
        if(isInitialized)
        {
            return;
        }

        //create 2d array from 1d arrays
        CN = new CardNumView[][] {
            Row0,
            Row1,
            Row2,
            Row3,
            Row4
        };

        // The large card never registers in CardArray; 99 would be far outside its six slots.
        if (CardId == 99)
        {
            InitializeLargeCard();
            return;
        }

        //assigns this cardview object to static CardArray (should be null when first initializing)
        if (CardArray[CardId - 1] == null)
        {
            CardArray[CardId - 1] = this;
        }

        //reset features
        SL.ResetFeature();
        C.ResetFeature();
        D.ResetFeature();
        MN.ResetFeature();

        //initialize card number layout
        InitializeCard();
    }

    private void Update()
    {
    }

    //accessed on GameSet
    public static void StartGame(GameSet GS)
    {
        //set number of cards in play, dependent on number of credits input
        if (GS.CreditsDeposited < 6)
        {
            if(ActiveCardCount != GS.CreditsDeposited)
            {
                ActiveCardCount = GS.CreditsDeposited;
            }
        } else
        {

            int SLstate = -1;
            int Cstate = -1;
            int Dstate = 0;
            int Mstate = 0;


            //set superlines and corners
            if (GS.isCornersPossible)
            {
                Cstate = 0;
                if (GS.isCornersActive)
                {
                    Cstate = 1;
                }
            }

            if (GS.isSuperLinesPossible)
            {
                SLstate = 0;
                if (GS.isSuperLinesActive)
                {
                    SLstate = 1;
                }
            }

            //col rows0, 1, both or none
            if (GS.isDiagonals[0])
            {
                Dstate++;
            }

            if (GS.isDiagonals[1])
            {
                Dstate++;
            }

            if (GS.isMagicNumber[0])
            {
                MagicNumValue = GS.MagicNumberValue;
                Mstate++;

                if (GS.isMagicNumber[1])
                {
                    Mstate++;
                }
            }

        }
        
        // AC gets one card per credit deposited, up to all six.
        IsolateActiveCards(Mathf.Clamp(GS.CreditsDeposited, 0, 6));
    }

    /// <summary>
    /// Top three means cards 1 to 3 (slots 0 to 2); bottom three means cards 4 to 6.
    /// </summary>
    public static void DTop3()
    {
        CardArray[0].D.SetActive();
        CardArray[1].D.SetActive();
        CardArray[2].D.SetActive();
    }
    public static void DBottom3()
    {
        CardArray[3].D.SetActive();
        CardArray[4].D.SetActive();
        CardArray[5].D.SetActive();
    }

    public static void MNTop3()
    {
        CardArray[0].MN.SetActive();
        CardArray[1].MN.SetActive();
        CardArray[2].MN.SetActive();
    }

    public static void MNBottom3()
    {
        CardArray[3].MN.SetActive();
        CardArray[4].MN.SetActive();
        CardArray[5].MN.SetActive();
    }

    /// <summary>
    /// true lights the super rollover and puts every card in the 'possible' state. false activates
    /// the feature without touching the flag.
    /// </summary>
    public static void SetSLStateAll(bool possibleOnly = true)
    {
        if (possibleOnly)
        {
            SuperRollOverLit = true;
        }

        foreach (CardView card in CardArray)
        {
            if (possibleOnly)
            {
                card.SL.SetInactive();
            } else
            {
                card.SL.SetActive();
            }
        }
    }

    public static void SetCStateAll(bool possibleOnly = true)
    {
        if (possibleOnly)
        {
            CornerRollOverLit = true;
        }


        foreach (CardView card in CardArray)
        {
            if (possibleOnly)
            {
                card.C.SetInactive();
            }
            else
            {
                card.C.SetActive();
            }
        }
    }

    /// <summary>
    /// The parameter hides the static field. SetMagicNumber writes the static, so every card shares
    /// one value.
    /// </summary>
    public static void SetMNAll(int MagicNumValue)
    {
        foreach (CardView card in CardArray)
        {
            card.MN.SetActive();
            SetMagicNumber(MagicNumValue);
        }
    }


    //sets # of cards in play (starting from 0)
    public static void IsolateActiveCards(int ActiveCardCount = 6)
    {
        AC.Clear();
        for (int i = 0; i < ActiveCardCount; i++)
        {
            AC.Add(CardArray[i]);
        }
    }

    public static void SetMagicNumber(int value)
    {
        MagicNumValue = value;
    }


    //(obsolete) this method was used when procedurally drawing cards in a more simple 'match x' fashion
    public static void ActivateNextCard()
    {
        // ActiveCardCount is used as a zero-based slot and then incremented, so a seventh call
        // runs past the array.
        CardArray[ActiveCardCount].ActivateCard();
        ActiveCardCount++;
    }

    //reset method (order of operations is important here b/c reset is called by each card, starting from 0 - card 6)
    public static void ResetActiveCardCount()
    {
        ActiveCardCount = 0;
    }

    //(*order of operations is important*)
    //for when the player goes from bust -> win state; will RESET everything and regenerate for new game
    //should only be invoked on go (on init/start game), not when all cards are reset prem summary
    public static void ResetCards()
    {
        // Statics are cleared before any card resets, so each card starts from shared defaults.
        ResetStaticVars();
        foreach (CardView card in CardArray)
        {
            card.ResetCardForPreGame();
        }
    }

    //reset the static vars
    public static void ResetStaticVars()
    {
        MagicNumHit = false;
        ActiveCardCount = 0;
        AC.Clear();
        MagicNumValue = -1;
        SuperRollOverLit = false;
        CornerRollOverLit = false;
        CardsInPlay = 0;
    }

    /// <summary>
    /// Totals this card's detected wins, so every RegisterHit for the round must come first.
    /// </summary>
    public int DetermineFinalCardScore()
    {
        //build the score disk
        if(ScoreDisk == null)
        {
            ScoreDisk = new CardScoreDisk(CardDef);
        } else
        {
            ScoreDisk.Reset();
        }

        // Only Active features add modifiers; 'possible' ones do not. MagicNumHit is static, so a
        // magic hit on any card applies to every card scored whose magic number is Active.
        bool diag = (D.State == FeatureState.Active), superlines = (SL.State == FeatureState.Active), corners = (C.State == FeatureState.Active), magicNum = MagicNumHit && MN.State == FeatureState.Active;

        ScoreDisk.SetScoreModifiers(diag, corners, superlines, magicNum);
        int CardScore = ScoreDisk.GetFinalScoreFromList(SearchDisk.ListOfDetectedWins);
        
        return CardScore;
    }

    //card activation
    private void ActivateCard( )
    {
        CardSprite.sprite = ActiveCardSprite;
    }

    //for coloring the large card seen in the feature reveal (obsolete - might be useful in infobox later on)
    //should only be invoked by MirrorCardView
    private void InitializeLargeCard()
    {
        //reset features
        SL.ResetFeature();
        C.ResetFeature();
        D.ResetFeature();
        MN.ResetFeature();

        //reset presets
        DiagonalActive = false;
        MagicNumberActive = false;
        SuperlineActive = -1;
        CornersActive = -1;

        isInitialized = true;
    }

    public void MirrorCardView(int CardId)
    {
        InitializeLargeCard();

        // Here CardId is a zero-based slot, unlike the 1-6 field: 0 mirrors card 1.
        CardView cardToMirror = CardArray[CardId];

        //copy card numbers
        for (int x = 0; x < 5; x++)
        {
            for (int y = 0; y < 5; y++)
            {
                // The first mirror initializes each cell; later mirrors change its value and sprite.
                if (CN[x][y].isInit)
                {
                    CN[x][y].ChangeNumValue(cardToMirror.CN[x][y].Val);
                    // State is set after ChangeNumValue because that call resets the cell to
                    // inactive.
                    CN[x][y].SetState(cardToMirror.CN[x][y].numState);
                }
                else
                {
                    CN[x][y].InitializeState(cardToMirror.CN[x][y].Val, x, y);
                    CN[x][y].SetState(cardToMirror.CN[x][y].numState);
                }
            }
        }

        //copy features
        C.State = cardToMirror.C.State;
        D.State = cardToMirror.D.State;
        MN.State = cardToMirror.MN.State;
        SL.State = cardToMirror.SL.State;

        //copy title
        CardTitle.text = cardToMirror.CardTitle.text;
    }

    //feature state control methods
    public void ChangeFeatureState(CardFeature feat, int state, int magVal = -1)
    {
        switch (feat)
        {
            case CardFeature.Magic:
                switch (state)
                {
                    case 0: //set disabled or 'possible'
                        MN.SetInactive();
                        break;
                    case 1: //set enabled
                        MN.SetActive();
                        if(magVal != -1)
                        {
                            MagicNumValue = magVal;
                        }
                        break;
                }
                break;
            case CardFeature.SuperLines:
                switch (state)
                {
                    case -1: //set disabled
                        SL.SetDisabled();
                        break;
                    case 0: //set 'possible'
                        SL.SetInactive();
                        break;
                    case 1: //set enabled
                        SL.SetActive();
                        break;
                }
                break;
            case CardFeature.Corners:
                switch (state)
                {
                    case -1: //set disabled
                        C.SetDisabled();
                        break;
                    case 0: //set 'possible'
                        C.SetInactive();
                        break;
                    case 1: //set enabled
                        C.SetActive();
                        break;
                }
                break;
            case CardFeature.Diaganols:
                switch (state)
                {
                    case 0: //set disabled or 'possible'
                        D.SetInactive();
                        break;
                    case 1: //set enabled
                        D.SetActive();
                        break;
                }
                break;
        }
    }


    //state control wrapper methods
    public static void ChangeFeatureStateOnActiveCards(CardFeature feat, int state)
    {
        if(AC != null)
        {
            if(AC.Count > 0)
            {
                foreach (CardView cardView in AC)
                {
                    Debug.Log("Changing Feature - Card: " + cardView.CardId.ToString() + "\tFeature: " + feat.ToString() + "\tState: " + state.ToString());
                    cardView.ChangeFeatureState(feat, state);
                }
            }
        }
    }

    //resets card- should only be invoked by ResetCards
    public void ResetCardForPreGame()
    {
        // Number values stay as laid out; only colours, features and disks go back to their start
        // state.
        SL.ResetFeature();
        C.ResetFeature();
        D.ResetFeature();
        MN.ResetFeature();

        if(ScoreDisk == null)
        {
            ScoreDisk = new CardScoreDisk(CardDef);
        } else
        {
            ScoreDisk.Reset();
        }

        if(SearchDisk == null)
        {
            SearchDisk = new CardSearchDisk();
        }
        else
        {
            SearchDisk.Reset();
        }

        DiagonalActive = false;
        MagicNumberActive = false;
        SuperlineActive = -1;
        CornersActive = -1;

        for (int x = 0; x < 5; x++)
        {
            for (int y = 0; y < 5; y++)
            {
                CN[x][y].ForceReset();
            }
        }

        // Sets the sprite directly, so the CardActive value is not changed here.
        CardSprite.sprite = InactiveCardSprite;
    }


    //initialization method
    //should only be invoked on Awake/init
    public void InitializeCard()
    {
        // Ids 7 and up, which include the large card's 99, have no layout slot and are skipped.
        if (CardId >= 7)
        {
            return;
        }

        CardTitle.text = "Card " + CardId.ToString();

        //get card layout from singleton CardDef
        CardDef = CardDefHolder._Instance.GetCardDefinition(CardId);

        //initialize score disk (0, 5 on empty squares, 0 on filled)
        if (ScoreDisk == null)
        {
            ScoreDisk = new CardScoreDisk(CardDef);
        } else
        {
            ScoreDisk.Reset();
        }


        //initialize search disk (0, 1 on empty and filled respectively)
        if (SearchDisk == null)
        {
            SearchDisk = new CardSearchDisk();
        } else
        {
            SearchDisk.Reset();
        }


        //card number layout
        int [][] CD = CardDef.GetLayout();
        for(int x = 0; x < 5; x++)
        {
            for(int y = 0; y < 5; y++)
            {
                CN[x][y].InitializeState(CD[x][y], x, y);
            }
        }

        //reset features
        SL.ResetFeature();
        C.ResetFeature();
        D.ResetFeature();
        MN.ResetFeature();

        //reset presets
        DiagonalActive = false;
        MagicNumberActive = false;
        SuperlineActive = -1;
        CornersActive = -1;

        isInitialized = true;
    }

    /// <summary>
    /// Checks the magic number first, then marks the called number on the grid.
    /// </summary>
    public void RegisterHit(int val)
    {
        //check for magic number
        if(MN.State == FeatureState.Active)
        {
            if(val == MagicNumValue)
            {
                // Static flag, so once set it counts for every card until ResetStaticVars.
                MagicNumHit = true;
            }
        }

        //grid to index value
        Vector2Int BallGrid = CardDef.GetValIndex(val);

        //update search disk (search disk may update win count after new win detected)
        if (SearchDisk.RegisterHit(BallGrid.x, BallGrid.y))
        {
            // The newest win is the last in the list, and all cells of that line turn Hit.
            int[][] indices = SearchDisk.ListOfDetectedWins[SearchDisk.WinCount - 1].Indices;

            foreach(int [] inds in indices)
            {
                CN[inds[0]][inds[1]].SetState(NumState.Hit);
            }
        } else //simply update state at given row/col
        {
            CN[BallGrid.x][BallGrid.y].SetState(NumState.Active);
        }
    }
}
