using UnityEngine;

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
public enum CardFeature
{
    None = 0,
    Magic,
    SuperLines,
    Corners,
    Diaganols
}
