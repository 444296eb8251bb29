using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public enum CardBG
{
    Inactive = 0,
    Basic,//1
    DiagonalNoSuper,
    SuperNoDiagonal,//3
    Full
}

public enum BallState
{
    Ready = 0,
    InPlay,
    Dead,
    Home,
    Shooting,
    Null

}
