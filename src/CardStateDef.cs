/*
 * Asset that records a card's state. GetStateFromCardView copies references to a CardDisplay's
 * features, definition and win list, and GetCardNumbers reads the cells back through that display.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = ("Card "), menuName = "Card State Def")]
public class CardStateDef : ScriptableObject
{
    [Header("Card ID")]
    public int Id;

    [Header("Card Definition")]
    public CardDefinition CardDef;

    [Header("Card View")]
    public CardView CardView;

    [Header("Card Display (To Remove Eventually?)")]
    public CardDisplay CardDisplay;


    [Header("Ball Results")]
    public int Ball0;
    public int Ball1;
    public int Ball2;
    public int Ball3;
    public int Ball4;

    [Header("Winning Hits")]
    public List<WinningLine> WinningLines;

    [Header("Features")]
    public CornersFeature CornersFeature;
    public SuperlineFeature SuperLineFeature;
    public MagicNumFeature MagicNumFeature;
    public DiagonalFeature DiagonalFeature;




    public void GetStateFromCardView(CardDisplay UI, CardView UUI = null)
    {
        CornersFeature = UI.CornersFeature;
        SuperLineFeature = UI.SuperLineFeature;
        MagicNumFeature = UI.MagicNumFeature;
        DiagonalFeature = UI.DiagonalFeature;
        CardDef = UI.CardDef;
        CardDisplay = UI;
        // Stays null when no view is passed in.
        CardView = UUI;
        // Holds the same list object, so wins that SearchDisk detects later also appear here;
        // SearchDisk must already exist.
        WinningLines = UI.SearchDisk.ListOfDetectedWins;
    }

    public CardNumber[][] GetCardNumbers()
    {
        return CardDisplay.Nums;
    }
}
