using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameHitReportCard needs to be owned by a type that persists during gameplay
/// so that it is not reset as new awakes or starts occur,
/// a better resolution to this l8r kid
/// </summary>
public class GameHitReportCard
{
    /// <summary>
    /// FinalResult -99 is outside 1 to 25, so isNull treats these slots as empty.
    /// </summary>
    static BallHitReport      NullReport = BallHitReport.NullReport();
    static int                InternalHitCount = 0;

    /// <summary>
    /// ResetReportCard replaces both arrays with length 5.
    /// </summary>
    public static BallHitReport[] _ScoreCard = new BallHitReport[5];
    public static int[]        _HitVals  = new int[6];

    public static bool WaitingOnGame     = false;
    public static bool ProcessingResult  = false;

    /// <summary>
    /// Call before each game. It clears the hits and opens the card for one write.
    /// </summary>
    public static void ResetReportCard()
    {
        InternalHitCount = 0;
        _ScoreCard = new BallHitReport[] { BallHitReport.MemberwiseClone(NullReport),
                                           BallHitReport.MemberwiseClone(NullReport),
                                           BallHitReport.MemberwiseClone(NullReport),
                                           BallHitReport.MemberwiseClone(NullReport),
                                           BallHitReport.MemberwiseClone(NullReport)
        };
        _HitVals = new int[5];
        WaitingOnGame = true;
        ProcessingResult = false;
    }

    /// <param name="index - The Index Of The Report Card - for FallSequence"></param>
    /// <param name="hit - Struct that holds Card Info about the final value, as well as 
    /// what rollover lights were activated at time of impact"></param>
    public static bool WriteToReportCard(int index, BallHitReport hit)
    {        
        // A write is accepted only while waiting, not processing, at the next expected index and
        // into an empty slot. One accepted write closes the card until the next reset.
        if(WaitingOnGame)
        {
            if (!ProcessingResult)
            {
                if(InternalHitCount == index)
                {
                    if(_ScoreCard[index].isNull)
                    {
                        WaitingOnGame = false;
                        ProcessingResult = true;
                        InternalHitCount += 1;
                        _ScoreCard[index] = hit;
                        _HitVals[index] = hit.FinalResult;
                        
                    } 
                    // True also when the slot already held a result, in which case nothing is
                    // written.
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    static void SendResultToCardDisplays()
    {
       
    }

}
public static class GameUI
{
    public static IEnumerator WaitForSecondsToCallSomeFunc(Func<bool> SomeFunc, float WaitSeconds = 0)
{
        // Zero waits for the end of the frame rather than using WaitForSeconds(0).
        if (WaitSeconds == 0)
            yield return new WaitForEndOfFrame();
        else
            yield return new WaitForSeconds(WaitSeconds);

        // The returned bool is yielded, which Unity treats as a one-frame wait.
        yield return SomeFunc();
    }

    public static IEnumerator WaitForSecondsToCallSomeAction(Action SomeAction, float WaitSeconds = 0)
    {
        yield return new WaitForSeconds(WaitSeconds);
        SomeAction();
    }

    public static IEnumerator WaitTillEndOfFrame(Func<bool> SomeFunc)
    {
        yield return new WaitForEndOfFrame();
        yield return SomeFunc();
    }
    public static IEnumerator ChangeGameStateAfterEndOfFrame(Action<GameState> someAction, GameState newGameState)
    {

        yield return new WaitForEndOfFrame();
        // Runs after the current frame has rendered.
        someAction(newGameState);

      

    }

    public static IEnumerator WaitForSecondSSimple( float WaitSeconds = 1)
    {
        yield return new WaitForSeconds(WaitSeconds);
    }

}
