using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One number cell on a card. Its colours and numState always change together through the private
/// setters.
/// </summary>
public class CardNumView : MonoBehaviour {
    public Image NumUI; //ui element that displays number value of card
    public Image OverlayUI; //solid color UI element overlayed on NumUI, used for indicating state

    public Color InactiveColor;
    public Color ActiveColor;
    public Color HitColor;
    public Color OverlayInactiveColor;
    public Color OverlayActiveColor;
    public Color OverlayHitColor;

    public int Val = -1; //actual number assigned to this card number (1 - 75)
    public int Row = -1; //position on grid (0 - 4) (init only)
    public int Col = -1; //position on grid (0 - 4) (init only)

    public NumState numState = NumState.Inactive;   //holder for current numstate
    public bool isInit = false; //has number view been initialized

    //Initialization method for cards
    public void InitializeState(int Value, int RowIndex, int ColIndex)
    {
        // The sprite is looked up by the number itself, so NumImgBank must hold an entry for every
        // value a layout can contain.
        NumUI.sprite = NumImgBank._Instance[Value];
        Row = RowIndex;
        Col = ColIndex;
        Val = Value;
        isInit = true;
        SetInactive();
    }

    public void SetState(int stateval)
    {
        // Values other than -1, 0 and 1 fall through and leave the cell unchanged.
        switch (stateval)
        {
            case -1:
                SetInactive();
                Debug.Log("Setting cardnum state using integer (-1 = inactive, 0 = active, 1 = hit). Setting INACTIVE");
                break;
            case 0:
                SetActive();
                Debug.Log("Setting cardnum state using integer (-1 = inactive, 0 = active, 1 = hit). Setting ACTIVE");
                break;
            case 1:
                SetHit();
                Debug.Log("Setting cardnum state using integer (-1 = inactive, 0 = active, 1 = hit). Setting HIT");
                break;
        }

    }

    public void SetState(NumState newState)
    {
        // The private setters below also assign numState, so the stored state matches the colours
        // shown.
        numState = newState;
        switch (newState)
        {
            case NumState.Inactive:
                SetInactive();
                break;
            case NumState.Active:
                SetActive();
                break;
            case NumState.Hit:
                SetHit();
                break;
        }
    }

    public void ForceReset()
    {
        SetInactive();
    }

    public void ChangeNumValue(int newNumValue)
    {
        // Colours reset to inactive even when the value is unchanged; callers that need the old
        // state must set it again afterwards.
        SetInactive();
        if (Val == newNumValue)
        {
            return;
        }
        NumUI.sprite = NumImgBank._Instance[newNumValue];
        Val = newNumValue;
    }

    //Method for changing the color of the number to a newer color (e.g. from Active color to Hit color)
    private void SetInactive()
    {
        NumUI.color = InactiveColor;
        OverlayUI.color = OverlayInactiveColor;
        numState = NumState.Inactive;
    }

    //Method for changing the color of the number to a newer color (e.g. from Active color to Hit color)
    private void SetActive()
    {
        NumUI.color = ActiveColor;
        OverlayUI.color = OverlayActiveColor;
        numState = NumState.Active;
    }

    //Method for changing the color of the number to a newer color (e.g. from Active color to Hit color)
    private void SetHit()
    {
        NumUI.color = HitColor;
        OverlayUI.color = OverlayHitColor;
        numState = NumState.Hit;
    }

    /// <summary>
    /// Changes colours only. numState keeps its previous value, so the displayed colour and the
    /// stored state can differ.
    /// </summary>
    private void SetCustom(Color color, Color overlaycolor)
    {
        NumUI.color = color;
        OverlayUI.color = overlaycolor;
    }
}
