using UnityEngine;

/// <summary>
/// BallHitReport encapsulates the enviromental factors at time of impact and relates it to
/// a specified result, such as corners / supercombo
/// </summary>
public struct BallHitReport
{
    public int FinalResult;
    public bool HitCornersRollOver;
    public bool HitSuperRollOver;

   

    public BallHitReport(int _FinalResult, bool _Corners, bool _Super)
    {
        FinalResult = _FinalResult;
        HitCornersRollOver = _Corners;
        HitSuperRollOver = _Super;

        
    }

    public bool isNull
    {
        get
        {
            // Valid results are 1 to 25. Zero, negatives and the -99 of NullReport all count as
            // empty.
            if ( (FinalResult > 0) && (FinalResult <= 25) ) 
                return false;

            return true;
        }
    }

    public static BallHitReport NullReport()
    {
        return new BallHitReport(-99, true, true);
    }

    /// <summary>
    /// Builds a new struct from its three value fields, the same copy a plain assignment makes.
    /// </summary>
    public static BallHitReport MemberwiseClone(BallHitReport b)
    {
      return new BallHitReport(b.FinalResult,
                         b.HitCornersRollOver,
                         b.HitSuperRollOver);       
    }

}
