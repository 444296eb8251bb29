/*
 * Builds one game's settings from a credit deposit and random draws. Deposits unlock features
 * cumulatively: 1 to 6 credits turn on that many cards, 7 and 8 add one then both diagonals, 9 and
 * 10 add one then both magic-number flags. A deposit of 9 or 10 also draws a magic number, and
 * every deposit other than -1 and 0 draws the rollover-light states from the struct's own
 * generator. -1 marks an empty set, which EmptyGameSet and GameDefinition use to mean no game.
 */
using System;
using UnityEngine;

public struct GameSet
{

    public int CreditsDeposited;
    public bool[] isCards;
    public bool[] isDiagonals;
    public bool[] isMagicNumber;
    public int MagicNumberValue;
    public bool isSuperLinesActive;
    public bool isSuperLinesPossible;
    public bool isCornersActive;
    public bool isCornersPossible;
    public bool isEmptyGameset;

    /// <summary>
    /// Created only in the constructor; a default-initialized GameSet has it null.
    /// </summary>
    System.Random r;

    public GameSet(int _CreditsDeposited)
    {
        r                         = new System.Random();
        CreditsDeposited          = _CreditsDeposited;
        isCards                   = new bool[6];
        isDiagonals               = new bool[2];
        isMagicNumber             = new bool[2];
        MagicNumberValue          = 0;
        isSuperLinesActive        = false;
        isSuperLinesPossible      = false;
        isCornersActive           = false;
        isCornersPossible         = false;
        isEmptyGameset            = false;

        switch (CreditsDeposited)
        {
            case -1:
                isEmptyGameset = true;
                return;
            // Zero logs an error and returns with no features and no random draws.
            case  0:
                Debug.LogError("GAMESET CREATED WITH 0 CREDITS DEPOSITED!!!!");
                return;
            case  1:
                isCards[0] = true;
                break;
            case  2:
                isCards[0] = true;
                isCards[1] = true;
                break;
            case  3:
                isCards[0] = true;
                isCards[1] = true;
                isCards[2] = true;
                break;
            case  4:
                isCards[0] = true;
                isCards[1] = true;
                isCards[2] = true;
                isCards[3] = true;
                break;
            case  5:
                isCards[0] = true;
                isCards[1] = true;
                isCards[2] = true;
                isCards[3] = true;
                isCards[4] = true;
                break;
            case  6:
                isCards[0] = true;
                isCards[1] = true;
                isCards[2] = true;
                isCards[3] = true;
                isCards[4] = true;
                isCards[5] = true;
                break;
            case  7:
                isCards[0] = true;
                isCards[1] = true;
                isCards[2] = true;
                isCards[3] = true;
                isCards[4] = true;
                isCards[5] = true;
                isDiagonals[0] = true;

                break;
            case  8:
                isCards[0] = true;
                isCards[1] = true;
                isCards[2] = true;
                isCards[3] = true;
                isCards[4] = true;
                isCards[5] = true;
                isDiagonals[0] = true;
                isDiagonals[1] = true;
                break;
            case  9:
                isCards[0] = true;
                isCards[1] = true;
                isCards[2] = true;
                isCards[3] = true;
                isCards[4] = true;
                isCards[5] = true;
                isDiagonals[0] = true;
                isDiagonals[1] = true;
                isMagicNumber[0] = true;
                break;
            case 10:
                isCards[0] = true;
                isCards[1] = true;
                isCards[2] = true;
                isCards[3] = true;
                isCards[4] = true;
                isCards[5] = true;
                isDiagonals[0] = true;
                isDiagonals[1] = true;
                isMagicNumber[0] = true;
                isMagicNumber[1] = true;
                break;
            // Other amounts, such as 11 or -5, unlock nothing but still get rollover lights.
            default:
                break;
                
        }
        if (isMagicNumber[0])
        {
            MagicNumberValue = GenerateMagicNumber();
        }

        // These eight bytes only go to the console, but drawing them advances r before the light
        // draws.
        byte[] myByte = new byte[8];
        r.NextBytes(myByte);
        foreach(byte b in myByte)
        {
            Console.WriteLine("Byte Value: " + b.ToString());
        }
      
        SetRollOverLightsBetterOdds();
    }


    /// <summary>
    /// Super lines become possible when the first draw is at most .33 and active on a second draw
    /// of .5 or more; corners are considered only then, need a draw between .33 and .75, and become
    /// active on a further .5 or more.
    /// </summary>
    void SetRollOverLights()
    {
        double superRand = r.NextDouble();

        if (superRand >= 0 && superRand <= .33)
        {
            isSuperLinesPossible = true;

            if (r.NextDouble() >= .5)
            {
                isSuperLinesActive = true;
            }

            double cornerRand = r.NextDouble();

            if (cornerRand >= .33 && cornerRand <= .75)
            {
                isCornersPossible = true;
                if (r.NextDouble() >= .5)
                {
                    isCornersActive = true;
                }
            }
        }
    }

    /// <summary>
    /// Same shape with wider bands: super lines possible up to .66 but active only at .66 or more,
    /// corners possible from .33 and active from .25. Example draws .5, .7, .4, .3 make both
    /// possible and active. Corners are never possible unless super lines are.
    /// </summary>
    void SetRollOverLightsBetterOdds()
    {
        double superRand = r.NextDouble();

        if (superRand >= 0 && superRand <= .66)
        {
            isSuperLinesPossible = true;

            if (r.NextDouble() >= .66)
            {
                isSuperLinesActive = true;
            }

            double cornerRand = r.NextDouble();

            if (cornerRand >= .33 && cornerRand <= 1f)
            {
                isCornersPossible = true;

                if (r.NextDouble() >= .25)
                {
                    isCornersActive = true;
                }
            }
        }
    }

    int GenerateMagicNumber()
    {
        double magicRand = r.NextDouble();
        // Five bands of width .2 give 1, 7, 9, 22, 25, the first match winning on shared edges, so
        // exactly .2 gives 1 and .45 gives 9.
        if (magicRand >= 0 && magicRand <= .2)
        { return 1; }

        if (magicRand >= .2 && magicRand <= .4)
        { return 7; }

        if (magicRand >= .4 && magicRand <= .6)
        { return 9; }

        if (magicRand >= .6 && magicRand <= .8)
        { return 22; }

        if (magicRand >= .8 && magicRand <= 1)
        { return 25; }

        return -1; // Failsafe, shouldn't be hit
    }

    public static GameSet EmptyGameSet()
    {
        return new GameSet(-1);
    }

}
