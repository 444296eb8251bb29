/*
 * Holds two flags, possible and activated, and colors an Image from them: ActivatedColor when
 * activated, PossibleColor otherwise. Activating clears the possible flag, and Reset clears both.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomGameFeature : MonoBehaviour
{
    public bool isPossible = false;
    public bool isActivated = false;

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

    public Color PossibleColor;
    public Color ActivatedColor;

    public Image CurImage;

    public void Awake()
    {
        if (CurImage == null)
        {
            CurImage = GetComponent<Image>();
        }

        // isPossible has no effect on the color, so a possible element and a reset one look the
        // same.
        CurImage.color = PossibleColor;
    }

    public void Reset()
    {
        SetActivated(false);
        SetPossible(false,true);
    }

    public void SetPossible(bool value = true,bool refreshColor = true)
    {
        if (value)
            isPossible = true;
        else
            isPossible = false;

        if(refreshColor)
            RefreshColor();
    }

    public void SetActivated(bool value = true)
    {
        if (value)
        {
            isActivated = true;
            // Passes false for refreshColor because the RefreshColor call below repaints anyway.
            SetPossible(false,false);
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
            CurImage.color = ActivatedColor;
        else
            CurImage.color = PossibleColor;
    }
}
