/*
 * Finds and scores winning lines on a 5x5 card of hits. CardSearchDisk marks each hit in a grid
 * and scans that cell's row, column and both diagonals for runs of three to five hits, plus the
 * four corners, appending a WinningLine for each run it finds. WinningLine copies the run's cell
 * coordinates and flags whether it lies on row index 3, on the corners, or on a diagonal that
 * misses the centre cell (2,2). CardScoreDisk and FinalCardPayout each turn such a list into the
 * highest single payout after applying the feature flags. CardScoreDisk takes its payouts from a
 * CardDefinition, needs SetScoreModifiers called after Reset, and unlocks achievements; NumImgBank
 * maps card numbers to sprites.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The score disk helps calculate the players score to output for various features
/// </summary>
/// Right Now We Have   20 Possible Combinations
/// Internally 10
/// DiagonalFeature - 3 Possible Scores AND 3 Internal "Possibilities" on how this payout modifier gets applied
/// SuperLines - 3 Possible Scores And 2 Internal "Possibilities" on how this payout modifier gets applied
/// Corners - 1 Possible Score AND 1 Internal "Possibility"
/// MagicNumber - 1 Possible Multiplicative Bonus AND 1 Internal "Possibility"/// 
public class CardScoreDisk
{
    //Card Final Score:
    public int FinalScore;

    //Card Feature Score Modifiers/Requirements:
    public bool isMagicNumberModifyingPayout;

    /// <summary>
    /// The can flags are inputs copied in by SetScoreModifiers and decide whether diagonal, super
    /// line and corner lines may pay. The matching is flags are outputs that GetActualScore sets
    /// when that feature changed a line's payout.
    /// </summary>
    public bool canDiagonalModifyPayout;
    public bool isDiagonalModifyingPayout;

    public bool canSuperLinesModifyPayout;
    public bool isSuperLinesModifyingPayout;

    public bool canCornersModifyPayout;
    public bool isCornersModifyingPayout;

    //Detected Lines with Modified Payouts
    public int[][] FinalWinIndices;

    /// <summary>
    /// GetActualScore sets these for each line it scores, and only Reset clears them. After
    /// GetFinalScoreFromList they describe every scored line, not just the best one, and
    /// CheckAchievements reads them.
    /// </summary>
    public bool isThreeInALine;
    public bool isFourInALine;
    public bool isFiveInALine;

    public bool isMagic;

    public bool isCorners;
    public bool isSuper;

    //Winning Line Data
    public WinningLine GreatestWinningLine;

    //Card Template Data For Payout Calculation
    public CardDefinition CardDef;

    /// <summary>
    /// CardDef supplies the Three, Four and Five payouts that GetActualScore reads, so it must be
    /// non-null before any scoring.
    /// </summary>
    public CardScoreDisk(CardDefinition CDef)
    {
        this.CardDef = CDef;
    }

    /// <summary>
    /// Clears the score and every flag, including the can flags, so SetScoreModifiers has to run
    /// after Reset or no feature will count. CardDef, FinalWinIndices and GreatestWinningLine keep
    /// their values.
    /// </summary>
    public void Reset()
    {
        FinalScore = 0;

        isMagicNumberModifyingPayout = false;

        canDiagonalModifyPayout = false;
        isDiagonalModifyingPayout = false;

        canSuperLinesModifyPayout = false;
        isSuperLinesModifyingPayout = false;

        canCornersModifyPayout = false;
        isCornersModifyingPayout = false;

        isThreeInALine = false;
        isFourInALine = false;
        isFiveInALine = false;

        isCorners = false;
        isSuper = false;
        isMagic = false;
    }

    /// <summary>
    /// The parameters come in the order diagonal, corners, super lines, magic. The magic argument
    /// goes straight into the is flag, so it doubles every line GetActualScore scores.
    /// </summary>
    public void SetScoreModifiers(bool D_Modifying, bool C_Modifying, bool S_Modifying, bool M_Modifying)
    {
        this.canDiagonalModifyPayout = D_Modifying;
        this.canCornersModifyPayout = C_Modifying;
        this.canSuperLinesModifyPayout = S_Modifying;
        this.isMagicNumberModifyingPayout = M_Modifying;
    }

    /// <summary>
    /// Scores every line with GetActualScore and keeps the largest payout. For lines paying 5 and
    /// 20 the result is 20, and an empty list yields 0. Each call sets flags on this disk, so flags
    /// from lower-paying lines stay set too.
    /// </summary>
    public int GetFinalScoreFromList(List<WinningLine> PotentialWinningLines)
    {
        int highestPayout = 0;

        foreach (WinningLine WL in PotentialWinningLines)
        {
            int CurrentHitPayout = this.GetActualScore(WL);

            if (CurrentHitPayout >= highestPayout)
            {
                highestPayout = CurrentHitPayout;
            }

        }

        this.FinalScore = highestPayout;

        // Achievements are checked only when at least one line paid something.
        if (highestPayout >= 1)
        {
            this.CheckAchievements();
        }

        return highestPayout;
    }

    /// <summary>
    /// Each output flag maps to one achievement key on AchievementManager. A key is read first and
    /// written only while it is still false, so an unlocked achievement is not set again. A corner
    /// win returns early, which skips the five, four and three in a line checks even when those
    /// flags are also set.
    /// </summary>
    public void CheckAchievements()
    {
        if (this.isSuper)
        {
        }

        if (this.isCorners)
        {
            if (!AchievementManager._Instance["CgkI7NDO9M4TEAIQBQ"])
            {
                AchievementManager._Instance["CgkI7NDO9M4TEAIQBQ"] = true;
            }

            return;
        }

        if (this.isFiveInALine && !AchievementManager._Instance["CgkI7NDO9M4TEAIQBA"])
        {
            AchievementManager._Instance["CgkI7NDO9M4TEAIQBA"] = true;

        }

        if (this.isFourInALine && !AchievementManager._Instance["CgkI7NDO9M4TEAIQAw"])
        {
            AchievementManager._Instance["CgkI7NDO9M4TEAIQAw"] = true;

        }

        if (this.isThreeInALine && !AchievementManager._Instance["CgkI7NDO9M4TEAIQAg"])
        {
            AchievementManager._Instance["CgkI7NDO9M4TEAIQAg"] = true;

        }
    }

    /// <summary>
    /// Each line gets one rule, chosen in a fixed order. Irregular diagonals and corners are
    /// refused outright when their feature is off. Otherwise the order is an allowed irregular
    /// diagonal, then corners, then a rightward super line, then the plain length payout, and the
    /// scored flag stops later branches once one has run. Magic doubling comes last. Example: a
    /// length 3 line on row index 3 with CardDef.Four = 10 and magic on returns 20.
    /// </summary>
    public int GetActualScore(WinningLine FinalHit)
    {
        int Score = 0;
        bool scored = false;

        // These early returns give 0 without setting any flag and without magic doubling.
        if (FinalHit.LocatedOnIrregularDiagonal && !this.canDiagonalModifyPayout)
        {
            return Score;
        }

        if (FinalHit.LocatedOnCorners && !this.canCornersModifyPayout)
        {
            return Score;
        }

        if (FinalHit.LocatedOnIrregularDiagonal && this.canDiagonalModifyPayout)
        {
            Debug.Log("LocatedOnIrregularDiagonal && canDiagonalModifyPayout");

            // A five-long diagonal on a 5x5 grid always passes through (2,2), so WinningLine never
            // marks it irregular and case 5 gets no payout here.
            switch (FinalHit.Length)
            {
                case 5:
                    break;

                case 4:
                    this.isDiagonalModifyingPayout = true;
                    this.isFourInALine = true;

                    Score = this.CardDef.Four;
                    break;

                case 3:
                    this.isDiagonalModifyingPayout = true;
                    this.isThreeInALine = true;

                    Score = this.CardDef.Three;
                    break;

            }

            scored = true;

        }
        // CardSearchDisk builds corner lines with length 4, but they pay the Five value here.
        if (!scored && FinalHit.LocatedOnCorners && this.canCornersModifyPayout)
        {
            Score = this.CardDef.Five;

            this.isCorners = true;
            this.isCornersModifyingPayout = true;

            scored = true;
        }

        // Only lines with Dir.R qualify, and they move up one tier: length 3 pays Four, length 4
        // pays Five, and length 5 stays at Five. Only lengths 3 and 4 set
        // isSuperLinesModifyingPayout to true.
        if (!scored && FinalHit.Direction == Dir.R && FinalHit.LocatedOnSuperLine && this.canSuperLinesModifyPayout)
        {
            switch (FinalHit.Length)
            {
                case 5:                    
                    this.isSuperLinesModifyingPayout = false;

                    this.isFiveInALine = true;
                    this.isSuper = true;

                    Score = this.CardDef.Five;

                    break;

                case 4:

                    this.isSuperLinesModifyingPayout = true;
                    this.isSuper = true;

                    this.isFourInALine = true;
                    Score = this.CardDef.Five;

                    break;

                case 3:
                    this.isSuperLinesModifyingPayout = true;
                    this.isSuper = true;

                    this.isThreeInALine = true;

                    Score = this.CardDef.Four;

                    break;
            }

            scored = true;

        }

        // Plain lines pay by length, including vertical lines and diagonals through the centre. A
        // length outside 3 to 5 leaves Score at 0.
        if (!scored)
        {
            switch (FinalHit.Length)
            {
                case 3:
                    this.isThreeInALine = true;
                    Score = this.CardDef.Three;
                    break;

                case 4:
                    this.isFourInALine = true;
                    Score = this.CardDef.Four;
                    break;

                case 5:
                    this.isFiveInALine = true;
                    Score = this.CardDef.Five;
                    break;
            }

            scored = true;
        }

   
        // scored is always true here, because the last branch runs whenever no earlier branch did.
        if (scored)
        {
            if (Score == 0)
            {
                Debug.Log("How is this possible?");
            }

            // Doubling applies to every line that reaches this point, so with CardDef.Five = 50 a
            // five-long line returns 100.
            if (this.isMagicNumberModifyingPayout)
            {
                this.isMagic = true;
                Score *= 2;
            }
        }

        return Score;
    }
}

/// <summary>
/// The card search disk helps you search
/// </summary>
public class CardSearchDisk
{
    //Internal Hit Count
    public int RegisteredHits;

    //Marks Locations (true && false)
    public bool[][] Hits;

    //Detected Win
    public List<WinningLine> ListOfDetectedWins;

    //If Card Contains A Win
    public bool ContainsWin;

    //Count of Wins Located
    public int WinCount;

    /// <summary>
    /// Scratch arrays shared by every scan. Each scan replaces them before building a WinningLine,
    /// and the WinningLine constructor copies the values it needs into new arrays. They always hold
    /// five entries, which can run past the grid for shorter runs, but only the first Length pairs
    /// are copied.
    /// </summary>
    private int[] rows = new int[5];
    private int[] cols = new int[5]; 


    /// <summary>
    /// Hits is indexed [row][column], 5 by 5, and starts all false.
    /// </summary>
    public CardSearchDisk()
    {
        this.Hits = new bool[][]
        {
            new bool[5],
            new bool[5],
            new bool[5],
            new bool[5],
            new bool[5],
        };

        this.ListOfDetectedWins = new List<WinningLine>();
    }

    /// <summary>
    /// Clears the grid, hit count, detected list and WinCount so the disk can be reused for a new
    /// card.
    /// </summary>
    public void Reset()
    {
        for (int x = 0; x < 5; x++)
        {
            for (int y = 0; y < 5; y++)
            {
                this.Hits[x][y] = false;
            }
        }

        this.RegisteredHits = 0;
        this.ListOfDetectedWins.Clear();
        this.WinCount = 0;
    }

    /// <summary>
    /// Marks the cell, then scans only the lines through that cell, so wins are found one hit at a
    /// time and r and c must be within 0 to 4. Returns true if any scan found a run. Each
    /// successful scan appends a new WinningLine: a run found at length 3 is appended again as
    /// length 4 once extended, and the corners are appended on every hit after all four are set.
    /// Scorers that keep only the highest payout get the same result despite these repeats.
    /// Registering the same cell twice still increments RegisteredHits.
    /// </summary>
    public bool RegisterHit(int r, int c)
    {
        this.RegisteredHits += 1;
        this.Hits[r][c] = true;

        bool foundCorner = false;
        bool foundWinHor = false;
        bool foundWinVer = false;
        bool foundWinDiagR = false;
        bool foundWinDiagL = false;

        //if at least three hits have been logged
        if (RegisteredHits >= 3)
        {
            // A corner win needs four hits, so the corner check waits for the fourth.
            if (RegisteredHits >= 4)
            {
                foundCorner = this.InvestigateCorners();
            }

            foundWinHor = this.InvestigateHorizontalFromHit(r, c);
            foundWinVer = this.InvestigateVerticalFromHit(r, c);
            foundWinDiagR = this.InvestigateDiagnolDRFromHit(r, c);
            foundWinDiagL = this.InvestigateDiagnolDLFromHit(r, c);
        }

        if (foundCorner || foundWinHor || foundWinVer || foundWinDiagR || foundWinDiagL)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Walks up to the top cell of the unbroken run that contains the hit. It needs hits in the two
    /// cells below that top cell for a run of three, then checks further cells to extend it to four
    /// or five. Example: with hits at rows 1, 2 and 3 of column 0, registering (2,0) walks up to
    /// row 1, finds rows 2 and 3 hit but not row 4, and records length 3 starting at row 1.
    /// </summary>
    private bool InvestigateVerticalFromHit(int r, int c)
    {
        while (this.NeighborAboveHit(r, c))
        {
            r -= 1;
        }

        if (this.NeighborBelowHit(r, c) && this.NeighborBelowHit(r+1, c))
        {
            rows = new int[] { r, r + 1, r + 2, r + 3, r + 4};
            cols = new int[] { c, c, c, c, c };

            if (this.NeighborBelowHit(r + 2, c))
            {
                if (this.NeighborBelowHit(r + 3, c))
                {
                    this.ListOfDetectedWins.Add(new WinningLine(rows, cols, 5, Dir.D));
                    this.WinCount++;
                    return true;
                }
                else
                {
                    this.ListOfDetectedWins.Add(new WinningLine(rows, cols, 4, Dir.D));
                    this.WinCount++;
                    return true;
                }
            }
            else
            {
                this.ListOfDetectedWins.Add(new WinningLine(rows, cols, 3, Dir.D));
                this.WinCount++;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Uses the same walk as the vertical scan, but leftward to the run's first column and then
    /// rightward. A run on row index 3 is marked as a super line, and CardScoreDisk rewards that
    /// only for this Dir.R direction.
    /// </summary>
    private bool InvestigateHorizontalFromHit(int r, int c)
    {
        while (this.NeighborLeftHit(r, c))
        {
            c -= 1;
        }

        if (this.NeighborRightHit(r, c) && this.NeighborRightHit(r, c+1))
        {
            rows = new int[] { r, r, r, r, r };
            cols = new int[] { c, c + 1, c + 2, c + 3, c + 4 };

            if (this.NeighborRightHit(r, c + 2))
            {
                if (this.NeighborRightHit(r, c + 3))
                {
                    WinningLine Win = new WinningLine(rows, cols, 5, Dir.R);

                    if (r == 3)
                    {
                        Win.LocatedOnSuperLine = true;
                    }

                    this.ListOfDetectedWins.Add(Win);
                    this.WinCount++;
                    return true;
                }
                else
                {
                    WinningLine Win = new WinningLine(rows, cols, 4, Dir.R);

                    if (r == 3)
                    {
                        Win.LocatedOnSuperLine = true;
                    }

                    this.ListOfDetectedWins.Add(Win);

                    this.WinCount++;
                    return true;
                }
            }
            else
            {
                WinningLine Win = new WinningLine(rows, cols, 3, Dir.R);


                if (r == 3)
                {
                    Win.LocatedOnSuperLine = true;
                }

                this.ListOfDetectedWins.Add(Win);
                this.WinCount++;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Walks up and left to the run's start, then counts down and right, with row and column each
    /// growing by one per step.
    /// </summary>
    private bool InvestigateDiagnolDRFromHit(int r, int c)
    {
        while (this.NeighborLeftUpHit(r, c))
        {
            r -= 1;
            c -= 1;
        }

        if (this.NeighborRightDownHit(r, c) && this.NeighborRightDownHit(r+1, c+1))
        {
            rows = new int[] { r, r + 1, r + 2, r + 3, r + 4 };
            cols = new int[] { c, c + 1, c + 2, c + 3, c + 4 };

            if (this.NeighborRightDownHit(r + 2, c + 2))
            {
                if (this.NeighborRightDownHit(r + 3, c + 3))
                {
                    this.ListOfDetectedWins.Add(new WinningLine(rows, cols, 5, Dir.DR));
                    this.WinCount++;
                    return true;
                }
                else
                {
                    this.ListOfDetectedWins.Add(new WinningLine(rows, cols, 4, Dir.DR));
                    this.WinCount++;
                    return true;
                }
            }
            else
            {
                this.ListOfDetectedWins.Add(new WinningLine(rows, cols, 3, Dir.DR));
                this.WinCount++;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Walks up and right to the run's start, then counts down and left, so rows increase while
    /// columns decrease. Example: hits at (0,4), (1,3) and (2,2) give a length 3 run recorded with
    /// columns 4, 3 and 2.
    /// </summary>
    private bool InvestigateDiagnolDLFromHit(int r, int c)
    {
        while (this.NeighborRightUpHit(r, c))
        {
            r -= 1;
            c += 1;
        }

        if (this.NeighborLeftDownHit(r, c) && this.NeighborLeftDownHit(r + 1, c - 1))
        {
            rows = new int[] { r, r + 1, r + 2, r + 3, r + 4 };
            cols = new int[] { c, c - 1, c - 2, c - 3, c - 4 };

            if (this.NeighborLeftDownHit(r + 2, c - 2))
            {
                if (this.NeighborLeftDownHit(r + 3, c - 3))
                {
                    this.ListOfDetectedWins.Add(new WinningLine(rows, cols, 5, Dir.DL));
                    this.WinCount++;
                    return true;
                }
                else
                {
                    this.ListOfDetectedWins.Add(new WinningLine(rows, cols, 4, Dir.DL));
                    this.WinCount++;
                    return true;
                }
            }
            else
            {
                this.ListOfDetectedWins.Add(new WinningLine(rows, cols, 3, Dir.DL));
                this.WinCount++;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The corner win is stored as a four-cell line with Dir.Corners, which makes WinningLine set
    /// LocatedOnCorners.
    /// </summary>
    private bool InvestigateCorners()
    {
        if (this.InternalInvestigateCorners)
        {
            this.ListOfDetectedWins.Add(new WinningLine(
                new int[] { 0, 4, 0, 4 },
                new int[] { 0, 4, 4, 0 },
                4,
                Dir.Corners));

            this.WinCount++;
            return true;
        }

        return false;
    }

    private bool InternalInvestigateCorners
    {
        get
        {
            if (Hits[0][0] &&
                   Hits[4][4] &&
                   Hits[0][4] &&
                   Hits[4][0])
            {
                return true;
            }

            return false;
        }
    }


    #region Hit Neighbor Functions
    /// <summary>
    /// Each neighbour helper tests the grid edge before indexing and returns false past it, so the
    /// scans stop at the edges. The helpers guard only the side they move toward, so r and c
    /// themselves must already be within 0 to 4.
    /// </summary>
    private bool NeighborBelowHit(int r, int c)
    {
        if ((r + 1) <= 4)
        {
            if (Hits[r + 1][c])
            {
                return true;
            }
        }

        return false;
    }

    private bool NeighborAboveHit(int r, int c)
    {
        if ((r - 1) >= 0)
        {
            if (Hits[r - 1][c])
            {
                return true;
            }
        }

        return false;
    }

    private bool NeighborRightHit(int r, int c)
    {
        if ((c + 1) <= 4)
        {
            if (Hits[r][c + 1])
            {
                return true;
            }
        }

        return false;
    }

    private bool NeighborLeftHit(int r, int c)
    {
        if ((c - 1) >= 0)
        {
            if (Hits[r][c - 1])
            {
                return true;
            }
        }

        return false;
    }

    private bool NeighborRightDownHit(int r, int c)
    {
        if (((r + 1) <= 4) && ((c + 1) <= 4))
        {
            return Hits[r + 1][c + 1];
        }

        return false;
    }

    private bool NeighborLeftDownHit(int r, int c)
    {
        if (((r + 1) <= 4) && ((c - 1) >= 0))
        {
            return Hits[r + 1][c - 1];
        }

        return false;
    }

    private bool NeighborLeftUpHit(int r, int c)
    {
        if (((r - 1) >= 0) && ((c - 1) >= 0))
        {
            return Hits[r - 1][c - 1];
        }

        return false;
    }

    private bool NeighborRightUpHit(int r, int c)
    {
        if (((r - 1) >= 0) && ((c + 1) <= 4))
        {
            return Hits[r - 1][c + 1];
        }

        return false;
    }
    #endregion

}

/// <summary>
/// Keeps one shared instance in _Instance. The first instance to run Awake claims it, and any later
/// copy destroys its whole GameObject at once.
/// </summary>
public class NumImgBank : MonoBehaviour
{
    public static NumImgBank _Instance;

    public Sprite N1;
    public Sprite N2;
    public Sprite N3;
    public Sprite N4;
    public Sprite N5;
    public Sprite N6;
    public Sprite N7;
    public Sprite N8;
    public Sprite N9;
    public Sprite N10;
    public Sprite N11;
    public Sprite N12;
    public Sprite N13;
    public Sprite N14;
    public Sprite N15;
    public Sprite N16;
    public Sprite N17;
    public Sprite N18;
    public Sprite N19;
    public Sprite N20;
    public Sprite N21;
    public Sprite N22;
    public Sprite N23;
    public Sprite N24;
    public Sprite N25;

    public Sprite ActiveOverlay;

    public Sprite WinningHitOverlay;

    public Color ActiveNumColor;
    public Color HitNumColor;
    public Color DefaultNumColor;

    public void Awake()
    {
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (_Instance != this)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
    }

    /// <summary>
    /// Maps 1 to 25 to the number sprites, -1 to the active overlay and -2 to the winning-hit
    /// overlay. Any other index, including 0, returns null.
    /// </summary>
    public Sprite this[int index]
    {
        get
        {
            switch (index)
            {
                case -1:
                    return this.ActiveOverlay;

                case -2:
                    return this.WinningHitOverlay;

                case 1:
                    return this.N1;

                case 2:
                    return this.N2;

                case 3:
                    return this.N3;

                case 4:
                    return this.N4;

                case 5:
                    return this.N5;

                case 6:
                    return this.N6;

                case 7:
                    return this.N7;

                case 8:
                    return this.N8;

                case 9:
                    return this.N9;

                case 10:
                    return this.N10;

                case 11:
                    return this.N11;


                case 12:
                    return this.N12;

                case 13:
                    return this.N13;

                case 14:
                    return this.N14;

                case 15:
                    return this.N15;

                case 16:
                    return this.N16;

                case 17:
                    return this.N17;

                case 18:
                    return this.N18;

                case 19:
                    return this.N19;

                case 20:
                    return this.N20;

                case 21:
                    return this.N21;

                case 22:
                    return this.N22;

                case 23:
                    return this.N23;


                case 24:
                    return this.N24;

                case 25:
                    return this.N25;

                default:
                    return null;
            }
        }
    }
}

/// <summary>
/// Holds a win's start cell, length and direction for display. Row and Col are the 1-based text of
/// RowI and ColI, so a start at index 0 prints as 1.
/// </summary>
public struct WinningHit
{
    public int RowI;
    public int ColI;

    public int WinLength;

    readonly string Row;
    readonly string Col;

    public Dir D;

    public WinningHit(int rowI, int colI, Dir d, int winLength)
    {
        RowI = rowI;
        ColI = colI;

        Row = (rowI + 1).ToString();
        Col = (colI + 1).ToString();

        WinLength = winLength;
        D = d;
    }

    /// <summary>
    /// The directional cases append to the start position. Corners and NA replace the whole text,
    /// and any other direction leaves only the start position.
    /// </summary>
    public override string ToString()
    {
        string content = "Winning Hit Starts On Row: " + Row + " Col: " + Col;

        switch (D)
        {
            case Dir.D:
                content += " And Goes Down For " + WinLength + " Numbers";
                break;

            case Dir.R:
                content += " And Goes Right For " + WinLength + " Numbers";
                break;

            case Dir.DR:
                content += " And Goes Diagnol(Slope Down) For " + WinLength + " Numbers";
                break;

            case Dir.DL:
                content += " And Goes Diagnol(Slope Up) For " + WinLength + " Numbers";
                break;

            case Dir.Corners:
                content = "Winning Hit On Corners!";
                break;

            case Dir.NA:
                content = "No Win Sorry";
                break;

        }

        return content;
    }
}

public struct WinningLine
{
    public static readonly int[] TL = new int[2] { 0, 0 };
    public static readonly int[] TR = new int[2] { 0, 4 };
    public static readonly int[] BR = new int[2] { 1, 4 };
    public static readonly int[] BL = new int[2] { 4, 4 };

    public Dir Direction;


    /// <summary>
    /// Each entry is a {row, column} pair, and there are Length entries.
    /// </summary>
    public int[][] Indices;

    public int Length;

    public bool LocatedOnSuperLine;
    public bool LocatedOnCorners;
    public bool LocatedOnIrregularDiagonal;


    /// <summary>
    /// Copies the first count row and column pairs into fresh arrays; a count outside 3 to 5 leaves
    /// Indices null. It then sets the location flags from the direction and the cells.
    /// </summary>
    public WinningLine(int[] r, int[] c, int count, Dir d = Dir.NA)
    {
        this.Direction = d;
        this.Indices = null;

        switch (count)
        {
            case 3:
                Indices = new int[3][]{
                    new int[]{ r[0], c[0] },
                    new int[]{ r[1], c[1] },
                    new int[]{ r[2], c[2] },
                };
                break;
            case 4:
                Indices = new int[4][] {
                        new int[]{ r[0], c[0] },
                        new int[]{ r[1], c[1] },
                        new int[]{ r[2], c[2] },
                        new int[]{ r[3], c[3] }
                    };
                break;
            case 5:
                Indices = new int[5][] {
                        new int[]{ r[0], c[0] },
                        new int[]{ r[1], c[1] },
                        new int[]{ r[2], c[2] },
                        new int[]{ r[3], c[3] },
                        new int[]{ r[4], c[4] }
                    };

                break;
        }

        this.LocatedOnSuperLine = false;
        this.LocatedOnCorners = false;
        this.LocatedOnIrregularDiagonal = false;

        this.Length = count;

        // A diagonal is irregular when none of its cells is the centre (2,2). Example: (0,1),
        // (1,2), (2,3), (3,4) is irregular, while (1,1), (2,2), (3,3) is not.
        if (d == Dir.DL || d == Dir.DR || d == Dir.UL || d == Dir.UR)
        {
            bool passesCentre = false;

            foreach (int[] i in this.Indices)
            {
                if (i[0] == 2 && i[1] == 2)
                {
                    passesCentre = true;
                    break;
                }
            }

            if (!passesCentre)
            {
                LocatedOnIrregularDiagonal = true;
            }
        }
        // A horizontal line counts as a super line when its first cell is on row index 3, the
        // fourth row.
        if (d == Dir.R || d == Dir.L)
        {
            if (this.Indices[0][0] == 3)
            {
                LocatedOnSuperLine = true;
            }
        }

        if (d == Dir.Corners)
        {
            this.LocatedOnCorners = true;
        }
    }

}

public  class CardPayoutHelper
{

    private bool[][] CurrentCardEndGameHits = new bool[5][] 
    {
        new bool[5],
        new bool[5],
        new bool[5],
        new bool[5],
        new bool[5]
    };

    private bool[] CardsEnabled = new bool[6];

    public bool hasWin;

    /// <summary>
    /// These two fields are static, so every instance shares them.
    /// </summary>
    public static int TotalPayoutAmount;
    public static int[] IndividualPayoutAmount;
}

public struct FinalCardPayout
{
    public int Three;
    public int Four;
    public int Five;

    public bool Diag;
    public bool Super;
    public bool Corner;
    public bool Magic;

    public WinningLine FinalHit;
    public int FinalWinLength;

    private int _FinalWinAmount;
    public int FinalWinAmount 
    {
        get
        { 
            return _FinalWinAmount; 
        }
        set 
        { 
            _FinalWinAmount = value;
        } 
    }


    /// <summary>
    /// Scores every line with GetPayoutOfLine and keeps the one with the highest positive payout in
    /// FinalHit and FinalWinAmount. A null or empty list leaves them at zero and default.
    /// FinalWinLength is rewritten as each line is scored, so it need not match FinalHit.
    /// </summary>
    public FinalCardPayout(List<WinningLine> hits,
        int three, int four, int five,
        bool diag, bool super = false, bool corner = false, bool magic = false)
    {
        Diag = diag;
        Super = super;
        Magic = magic;
        Corner = corner;

        Three = three;
        Four = four;
        Five = five;

        this.FinalWinLength = 0;
        this._FinalWinAmount = 0;
        this.FinalHit = default(WinningLine);

        if (hits == null)
        {
            return;
        }

        if (hits.Count == 0)
        {
            return;
        }

        foreach (WinningLine a in hits)
        {
            int curPayout = this.GetPayoutOfLine(a);

            if (curPayout > 0)
            {
                // The strict comparison keeps the earlier line when two lines pay the same.
                if (this.FinalWinAmount < curPayout)
                {
                    this.FinalWinAmount = curPayout;
                    this.FinalHit = a;
                }
            }
        }
    }

    /// <summary>
    /// Applies the same ideas as CardScoreDisk.GetActualScore, but in sequence, each step able to
    /// override the one before. The steps are: base payout by length, corners, super line upgrade,
    /// irregular diagonal refusal, then magic doubling. Unlike that method, the super line upgrade
    /// does not check direction. A refused irregular diagonal still reaches the magic step, where 0
    /// stays 0.
    /// </summary>
    private int GetPayoutOfLine(WinningLine a)
    {
        int Score = 0;

        switch (a.Length)
        {
            case 3:
                this.FinalWinLength = 3;
                Score = Three;
                break;

            case 4:
                this.FinalWinLength = 4;
                Score = Four;
                break;

            case 5:
                this.FinalWinLength = 5;
                Score = Five;
                break;
        }

        // Corners pay Five when enabled and nothing otherwise. FinalWinLength is reported as 4 to
        // match the four corner cells.
        if (a.LocatedOnCorners)
        {
            if (Corner)
            {
                Score = this.Five;
                this.FinalWinLength = 4;
            }
            else
            {
                Score = 0;
            }
        }

        if (a.LocatedOnSuperLine)
        {
            Debug.Log("a is located on superline");

            if (Super)
            {
                // Moves the line up one payout tier. Example: length 3 becomes 4 and pays Four,
                // while length 5 becomes 6 and Score keeps its value.
                int adjustedWinLength = a.Length + 1; //Get the next line bonus score.

                switch (adjustedWinLength)
                {
                    case 4:
                        Debug.Log("Upgrading a to payout of 4inaline");
                        Score = this.Four;
                        break;
                    case 5:
                        Debug.Log("Upgrading a to payout of 5inaline");
                        Score = this.Five;
                        break;
                    case 6:
                        break;

                    default:
                        Debug.LogError("error in CardFinalPayout Struct");
                        break;
                }
            }
        }

        // As in CardScoreDisk, irregular diagonals pay nothing when Diag is off.
        if (a.LocatedOnIrregularDiagonal)
        {
            if (!Diag)
            {
                Score = 0;
                this.FinalWinLength = 0;
            }
        }

        // Doubles whatever the earlier steps left, so with Five = 50 a five-long line pays 100.
        if (Magic)
        {
            Debug.Log("Magic number has been hit, doubleing score?");
            Score *= 2;
        }

        return Score;
    }
}
