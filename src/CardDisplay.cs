/*
 * Drives one bingo card on screen. Awake sizes square grid cells from the card's rect.
 * SetupCardForPreview clears the card, and the SetCard...Preview calls mark it selected or add
 * features. SetupCardForGame builds 25 number cells from the CardDefinition and applies the
 * feature flags. During play, HandleNewResult marks drawn values through the CardSearchDisk, and
 * DetermineFinalCardScore passes the detected wins and hit flags to a CardScoreDisk; the Broadcast
 * methods set those flags and scoring reads them.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardDisplay : MonoBehaviour
{

    /// <summary>
    /// Filled from CardDef.GetLayout on the first layout and not fetched again while it is
    /// non-null.
    /// </summary>
    int[][] Layout;


    public CornersFeature CornersFeature;
    public SuperlineFeature SuperLineFeature;
    public MagicNumFeature MagicNumFeature;
    public DiagonalFeature DiagonalFeature;


    public Sprite Sprite_Inactive;
    public Sprite Sprite_Active;
    public Sprite Sprite_DiagonalsNoSuper;
    public Sprite Sprite_SuperNoDiagonals;
    public Sprite sprite_Full;
    public CardScoreDisk ScoreDisk;
    public CardSearchDisk SearchDisk;

    public GameObject CardNumberPrefab;

    GridLayoutGroup glp;

    public Image cardImage;

    /// <summary>
    /// Holds the card's cells in creation order, row by row; Nums indexes the same cells as
    /// [row][column].
    /// </summary>
    [HideInInspector]
    CardNumber[] CardNums;
    public CardNumber[][] Nums;
    [HideInInspector]
    public CardRow[] Rows;
    public CardStateDef CardStateDef;

    Mode Mode;


    public CardDefinition CardDef;

    float CardWidth;
    float CardHeight;
    float CellSize;

    #region Feature Toggles
    public bool cornersPossible;
    public bool cornersHit;
    public bool superPossible;
    public bool superHit;
    public bool magicPossible;
    public bool magicHit;
    #endregion

    /// <summary>
    /// Only active cards get number cells in SetupCardForGame, and only they score above zero.
    /// </summary>
    public bool amIActive;
    /// <summary>
    /// Valid only once SetupCardForGame has built Nums; rows and columns run from 0 to 4.
    /// </summary>
    public CardNumber this[int row, int column]
    {
        get { return Nums[row][column]; }
    }
    public CardRow this[int row]
    {
        get { return Rows[row]; }
    }



    public void Awake()
    {
        // Sizing runs only for objects active in the hierarchy.
        if (gameObject.activeInHierarchy == false)
            return;

        if (glp == null)
        {
            glp = GetComponent<GridLayoutGroup>();
        }

        CardWidth = gameObject.GetComponent<RectTransform>().rect.width;
        CardHeight = gameObject.GetComponent<RectTransform>().rect.height;

        // Cells stay square, and five of them fit along the shorter side; for example, a 500 by
        // 400 card gives 80-unit cells.
        CellSize = CardWidth <= CardHeight ? CardWidth / 5 : CardHeight / 5;
        glp.cellSize = new Vector2(CellSize, CellSize);

        if (cardImage == null)
        {
            cardImage = GetComponent<Image>();
        }

        if(ScoreDisk == null)
        {
            // Creates a score disk when none is assigned, so scoring has one even before a game
            // starts.
            ScoreDisk = new CardScoreDisk(CardDef);
        }
    }


    /// <summary>
    /// Destroys the tracked cells after a 0.1 second delay, then destroys every CardNumber still
    /// under the card, which also covers cells not listed in CardNums.
    /// </summary>
    void DestroyNumbers()
    {
        if(CardNums != null)
        {
            foreach (var number in CardNums)
            {
                Destroy(number.gameObject, .1f);
            }
        }

        var childNumbers = gameObject.GetComponentsInChildren<CardNumber>();

        foreach (var number in childNumbers)
        {
            Destroy(number.gameObject);
        }
    }


    bool InitiateLayout()
    {
        CardNums = GetComponentsInChildren<CardNumber>();
        Nums = new CardNumber[][]
        {
            new CardNumber[5],
            new CardNumber[5],
            new CardNumber[5],
            new CardNumber[5],
            new CardNumber[5]
        };




        DestroyNumbers();

        if (Layout == null)
            Layout = CardDef.GetLayout();

        // Passes this card to CardStateDef, which reads SearchDisk, so a search disk must exist by
        // this point.
        CardStateDef.GetStateFromCardView(this);

        return true;
    }


    public void BroadcastSuperLineLiteHit()
    {
        superHit = true;
    }


    public void BroadcastCornersLiteHit()
    {
        cornersHit = true;
    }

    public void BroadcastMagicNumHit()
    {
        magicHit = true;
    }

    public int DetermineFinalCardScore()
    {
        // An unselected card scores zero without touching either disk.
        if (amIActive == false)
            return 0;

        // Reuses an existing disk by resetting it rather than creating another one.
        if (ScoreDisk == null)
        {
            ScoreDisk = new CardScoreDisk(CardDef);
        }
        else
            ScoreDisk.Reset();

        ScoreDisk.SetScoreModifiers(DiagonalFeature.Activated, cornersHit, superHit, magicHit);
        // Needs SearchDisk, which SetupCardForGame creates for every call.
        int ScoreToAward = ScoreDisk.GetFinalScoreFromList(SearchDisk.ListOfDetectedWins);
        return ScoreToAward;
    }


    internal void HandleNewResult(BallHitReport report)
    {
        // A card whose cells were never built, such as an inactive or preview card, ignores draws.
        if (Nums == null)
        {
            return;
        }

        int Bingo = report.FinalResult;
        bool confirmCornerHit = report.HitCornersRollOver;
        bool confirmSuperHit = report.HitSuperRollOver;

        // Expects FinalResult to be a value on this card; GetValIndex returns the row as x and the
        // column as y.
        Vector2Int indices = CardDef.GetValIndex(Bingo);
        int row = indices.x;
        int col = indices.y;

        // A true result means this hit completed a win. The newest win is last in
        // ListOfDetectedWins, and each of its [row, column] pairs is marked hit; otherwise only
        // the drawn cell turns active.
        if (SearchDisk.RegisterHit(row, col))
        {
            int[][] lastLinedIndices = SearchDisk.ListOfDetectedWins[SearchDisk.WinCount - 1].Indices;
            foreach (int[] pair in lastLinedIndices)
            {
                Nums[pair[0]][pair[1]].SetHit();
            }
        }
        else
        {
            Nums[row][col].SetActive();
        }
    }

    bool InstantiateVals()
    {
        CardNums = null;
        Nums = null;
        Rows = null;

        // Creates 25 prefab instances as children of the card, one per grid cell.
        CardNums = new CardNumber[25];
        for (int i = 0; i < 25; i++)
        {
            CardNums[i] = Instantiate(CardNumberPrefab, this.transform).GetComponent<CardNumber>();
        }

        Nums = new CardNumber[][]
       {
            new CardNumber[5],
            new CardNumber[5],
            new CardNumber[5],
            new CardNumber[5],
            new CardNumber[5]
       };

        if (Layout == null)
            Layout = CardDef.GetLayout();

        if (cardImage == null)
        {
            cardImage = GetComponent<Image>();
        }

        SetupLayout();

        return true;
    }

    #region Card Setups


    public void SetupCardForPreview()
    {
        DestroyNumbers();

        CardNums = null;
        Nums = null;
        Rows = null;

        MagicNumFeature.Reset();
        CornersFeature.Reset();
        DiagonalFeature.Reset();
        SuperLineFeature.Reset();
        cardImage.sprite = Sprite_Inactive;
        superHit = false;
        cornersHit = false;
        superPossible = false;
        cornersPossible = false;
        magicHit = false;
        magicPossible = false;
        amIActive = false;
    }

    /// <summary>
    /// Use to determine that a card is selected.  No magic nums, no superline activated, etc
    /// </summary>
    public void SetCardActivatedPreview()
    {
        cardImage.sprite = Sprite_Active;
        amIActive = true;
    }
    public void SetCardDiagonalsActivatedPreivew()
    {
        cardImage.sprite = Sprite_DiagonalsNoSuper;
        DiagonalFeature.SetActivated(true);
    }
    public bool SetCardMagicPossiblePreview()
    {
        MagicNumFeature.SetPossiblePreview();
        return true;
    }

    public void SetupCardForGame(bool isCardActive = false, bool isDiagonals = false, bool isMagic = false, int magicNum = -1, bool isCornersActive = false, bool isSuperActive = false, bool isCornersPossible = false, bool isSuperPossible = false)
    {
        // The flags, a new SearchDisk and the shared report card reset all happen before the mode
        // and active checks, so they change even when no cells get built.
        cornersHit = isCornersActive;
        cornersPossible = isCornersPossible;
        magicPossible = isMagic;
        superHit = isSuperActive;
        superPossible = isSuperPossible;

        SearchDisk = new CardSearchDisk();
        GameHitReportCard.ResetReportCard();

        if (Mode == Mode.InGame)
        {
            Debug.Log("Cant setup card for game when its in game mode");
            return;
        }

        if (amIActive == false)
        {
            return;
        }

        InstantiateVals();

        // Diagonals together with a hit super line show the full sprite; diagonals alone show the
        // diagonals sprite.
        if (isDiagonals && superHit)
        {
            cardImage.sprite = sprite_Full;
        }
        else if (isDiagonals)
        {
            if (superHit == false || superPossible == false)
            {
                cardImage.sprite = Sprite_DiagonalsNoSuper;
            }
        }

        if (cornersPossible)
        {
            CornersFeature.SetActivated(true);
        }

        if (superPossible)
        {
            SuperLineFeature.SetActivated(true);
        }

        // The default of -1 means no magic number was given, so the feature needs both isMagic and
        // a real number.
        if (isMagic && magicNum != -1)
        {
            MagicNumFeature.PreviewToGame(magicNum);
        }
    }
    #endregion
    void SetupLayout()
    {
        Rows = new CardRow[5];

        // c walks CardNums from 0 to 24 row by row. After row i it equals 5(i+1), so c-5 to c-1
        // are that row's cells; for row 0 that is cells 0 to 4. Each CardRow shares these cell
        // objects with Nums.
        int c = 0;
        for (int i = 0; i < 5; i++)
        {

            for (int j = 0; j < 5; j++)
            {
                CardNums[c].Setup(i, j, Layout[i][j], glp.cellSize);
                Nums[i][j] = CardNums[c];
                c++;
            }

            Rows[i] = new CardRow(new CardNumber[] { CardNums[c - 5], CardNums[c - 4], CardNums[c - 3], CardNums[c - 2], CardNums[c - 1] });

        }
    }
    public void OnRectTransformDimensionsChange()
    {
        if (gameObject.activeInHierarchy == false)
            return;

        if (glp == null)
        {
            glp = GetComponent<GridLayoutGroup>();
        }

        // Runs only when the width or height actually changed, and then also gives the existing
        // cells the new square size directly.
        if (CardWidth != gameObject.GetComponent<RectTransform>().rect.width || CardHeight != gameObject.GetComponent<RectTransform>().rect.height)
        {
            CardWidth = gameObject.GetComponent<RectTransform>().rect.width;
            CardHeight = gameObject.GetComponent<RectTransform>().rect.height;
            CellSize = CardWidth <= CardHeight ? CardWidth / 5 : CardHeight / 5;
            glp.cellSize = new Vector2(CellSize, CellSize);

            if (CardNums != null && CardNums.Length > 0)
            {
                foreach (var num in CardNums)
                {
                    num.gameObject.GetComponent<RectTransform>().sizeDelta = glp.cellSize;
                }
            }
        }
    }

    /// <summary>
    /// Returns the card to its preview state; the name also matches Unity's editor Reset message,
    /// so the editor can call it when the component is reset.
    /// </summary>
    public void Reset()
    {
        SetupCardForPreview();
    }
}
