/*
 * Drives the on-screen indicators for the card features by tinting an Image. CornersFeature and
 * SuperlineFeature track possible and activated flags; activating clears the possible flag and
 * recolours once, and the colour depends only on the activated flag. DiagonalFeature keeps one
 * activated flag in step with its colour through a property. MagicNumFeature moves through states
 * 0, 1 and 2 via ChangeState and shows its number once a value is supplied. DiagonalUI only holds
 * references and colours, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CornersFeature : MonoBehaviour
{
    public bool isPossible;
    public bool isActivated;

    public Color PossibleColor;
    public Color ActivatedColor;

    public Image CurImage;

    //Accessors
    public bool IsPossible 
    {
        get
        {
            return isPossible;
        }
    }


    public bool IsActivated 
    {
        get
        {
            return isActivated;
        }
    }

    // Use this for initialization'
    public void Awake()
    {
        // Falls back to an Image on the same GameObject when none was assigned, then starts in the
        // possible colour.
        if (CurImage == null)
        {
            CurImage = this.GetComponent<Image>();
        }

        CurImage.color = PossibleColor;
    }

    public void Reset()
    {
        SetActivated(false);
        SetPossible(false);
    }

    /// <summary>
    /// Stores the flag and recolours unless told not to. RefreshColor looks only at the activated
    /// flag, so changing the possible flag alone never changes the colour.
    /// </summary>
    public void SetPossible(bool value = true, bool refreshColor = true)
    {
        if (value)
        {
            isPossible = true;
        }
        else
        {
            isPossible = false;
        }

        if (refreshColor)
        {
            RefreshColor();
        }
    }

    public void SetActivated(bool value = true)
    {
        if (value)
        {
            isActivated = true;
            // Passing false for refreshColor skips a second recolour, because the single
            // RefreshColor call below covers both flags.
            SetPossible(false, false);
        }
        else
        {
            isActivated = false;
        }

        RefreshColor();
    }

    void RefreshColor()
    {
        if (IsActivated)
        {
            CurImage.color = ActivatedColor;
        }
        else
        {
            CurImage.color = PossibleColor;
        }
    }
}
/// <summary>
/// The Activated setter calls SetActivated, so assigning the property also recolours CurrentImage.
/// CurrentImage has no fallback and must be assigned.
/// </summary>
public class DiagonalFeature : MonoBehaviour
{
    public GameObject FeatureContainer;

    public Image CurrentImage;

    public Color Inactive;
    public Color Active;

    private bool _Activated;

    public bool Activated
    {
        get
        {
            return _Activated;
        }
        set
        {
            SetActivated(value);
        }
    }

    public void Reset()
    {
        Activated = false;
    }

    public void SetActivated(bool value = true)
    {
        if (value)
        {
            _Activated = true;
            CurrentImage.color = Active;
        }
        else
        {
            _Activated = false;
            CurrentImage.color = Inactive;
        }
    }
}
public class DiagonalUI : MonoBehaviour
{

    public GameObject Container;

    public Image Img;

    public Color Disabled;
    public Color Inactive;
    public Color Active;
}
public class MagicNumFeature : MonoBehaviour
{
    public GameObject FeatureContainer;

    public TMP_Text txtMagicNumber;

    public int MagicNumberVal;

    public bool PossiblePreview;
    public bool PossibleGame;
    public bool ActivatedGame;

    public Color Possible;
    public Color Activated;


    public Image CurImage;

    /// <summary>
    /// State is 0 after a reset, 1 while possible (preview or game) and 2 once activated.
    /// </summary>
    public int state;

    // Use this for initialization
    public void Reset()
    {
        CurImage.color = Possible;
        FeatureContainer.SetActive(false);
        // A value of -1 means no magic number. The container is hidden and the text cleared.
        MagicNumberVal = -1;

        PossibleGame = false;
        PossiblePreview = false;
        ActivatedGame = false;

        state = 0;

        txtMagicNumber.text = string.Empty;
    }

    /// <summary>
    /// State 1 with the default magval of -1 shows the preview; any other magval is stored and
    /// shown as the game number. Example: ChangeState(1, 7) stores 7 and sets the text to "7". Any
    /// other state value is only stored in state.
    /// </summary>
    public void ChangeState(int _state, int magval = -1)
    {
        switch (_state)
        {
            case 0:
                Reset();
                break;
            case 1:
                if (magval == -1)
                {
                    SetPossiblePreview();
                }
                else
                {
                    MagicNumberVal = magval;
                    SetPossibleGame();
                }
                break;
            case 2:
                SetActivated();
                break;
        }

        state = _state;
    }

    /// <summary>
    /// Clears both possible flags and tints the image and text. It does not show the container
    /// itself.
    /// </summary>
    public void SetActivated()
    {
        PossibleGame = false;
        PossiblePreview = false;

        CurImage.color = Activated;
        ActivatedGame = true;
        txtMagicNumber.color = Color.blue;
        state = 2;
    }

    /// <summary>
    /// Shows the container and restores the possible tint without setting any number text.
    /// </summary>
    public void SetPossiblePreview()
    {
        PossiblePreview = true;
        FeatureContainer.SetActive(true);

        if (CurImage.color != Possible)
        {
            CurImage.color = Possible;
        }

       state = 1;
    }

    /// <summary>
    /// Goes through ChangeState so that state is updated. If val is -1, the preview path runs
    /// instead.
    /// </summary>
    public void PreviewToGame(int val)
    {
        ChangeState(1, val);
    }

    /// <summary>
    /// Updates only the flags and text; the container keeps its current visibility.
    /// </summary>
    public void SetPossibleGame()
    {

        PossiblePreview = false;
        PossibleGame = true;

        txtMagicNumber.text = MagicNumberVal.ToString();

        state = 1;
    }
}
/// <summary>
/// Behaves like CornersFeature, except that Awake sets no initial colour.
/// </summary>
public class SuperlineFeature : MonoBehaviour
{
    public bool isPossible;
    public bool isActivated;

    public Color PossibleColor;
    public Color ActivatedColor;

    public Image CurImage;

    //Accessors
    public bool IsPossible
    {
        get
        {
            return isPossible;
        }
    }


    public bool IsActivated
    {
        get
        {
            return isActivated;
        }
    }

    // Use this for initialization'
    public void Awake()
    {
        if (CurImage == null)
        {
            // The Image falls back to one on this GameObject. No colour is applied until
            // SetPossible or SetActivated runs.
            CurImage = this.GetComponent<Image>();
        }
    }

    public void Reset()
    {
        SetActivated(false);
        SetPossible(false);
    }

    public void SetPossible(bool value = true, bool refreshColor = true)
    {
        if (value)
        {
            isPossible = true;
        }
        else
        {
            isPossible = false;
        }

        if (refreshColor)
        {
            RefreshColor();
        }
    }

    public void SetActivated(bool value = true)
    {
        if (value)
        {
            isActivated = true;
            SetPossible(false, false);
        }
        else
        {
            isActivated = false;
        }

        RefreshColor();
    }

    void RefreshColor()
    {
        if (IsActivated)
        {
            CurImage.color = ActivatedColor;
        }
        else
        {
            CurImage.color = PossibleColor;
        }
    }

}
