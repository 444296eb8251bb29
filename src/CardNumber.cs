/*
 * Represents one cell of a bingo card. It holds its row, column and value, and shows the value in
 * a legacy Text or TextMeshPro label. Its sprite moves from inactive to active (drawn) to hit
 * (part of a win). Setting State is what swaps the sprite, so Setup, SetActive and SetHit all go
 * through the property.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class CardNumber : MonoBehaviour
{
    int _Val;
    int _Col;
    int _Row;

    public bool Hit;
    public bool Active;

    [SerializeField]
    public Image CurImage;
    public Sprite InactiveImg;
    public Sprite ActiveImg;
    public Sprite HitImg;

    public Text ValText;
    public TMP_Text VText;

    NumState _State = NumState.NotSetup;

    public int Col { get { return _Col; } set { _Col = value; } }
    public int Row { get { return _Row; } set { _Row = value; } }
    public int Val { get { return _Val; } set { _Val = value; } }
    public NumState State
    {
        get { return _State; }
        // The sprite changes before the new state is stored, and it is only replaced when it
        // differs, so setting the same state again changes nothing.
        set
        {
            RespondToStateChange(value);
            _State = value;
        }
    }


    public void Setup(int row, int col, int val)
    {
        State = NumState.Inactive;
        Row = row;
        Col = col;
        Val = val;


        // A legacy Text label is used when one is assigned; otherwise a TextMeshPro label is found
        // among the children on first use.
        if (ValText == null)
        {
            if (VText == null)
            {
                VText = GetComponentInChildren<TMP_Text>();
            }

            VText.text = Val.ToString();
        }
        else
            ValText.text = val.ToString();
    }

    /// <summary>
    /// Works like the other overload, but first sizes the RectTransform to RectSize so the cell
    /// matches the grid's cell size.
    /// </summary>
    public void Setup(int row, int col, int val, Vector2 RectSize)
    {
        RectTransform myRT = GetComponent<RectTransform>();
        myRT.ForceUpdateRectTransforms();
        myRT.sizeDelta = RectSize;

        State = NumState.Inactive;
        Row = row;
        Col = col;
        Val = val;


        if (ValText == null)
        {
            if (VText == null)
            {
                VText = GetComponentInChildren<TMP_Text>();
            }

            VText.text = Val.ToString();
        }
        else
            ValText.text = val.ToString();
    }

    public void SetActive()
    {
        State = NumState.Active;
        Active = true;
    }

    public void SetHit()
    {
        State = NumState.Hit;
        Hit = true;
        // A hit cell also counts as active.
        Active = true;
    }

    public void RespondToStateChange(NumState n)
    {
        if (CurImage == null)
        {
            CurImage = GetComponent<Image>();
        }
        // NotSetup has no case, so the sprite is left as it is.
        switch (n)
        {
            case NumState.Inactive:
                if (CurImage.sprite != InactiveImg)
                {
                    CurImage.sprite = InactiveImg;
                }
                break;

            case NumState.Active:
                if (CurImage.sprite != ActiveImg)
                {
                    CurImage.sprite = ActiveImg;
                }
                break;

            case NumState.Hit:
                if (CurImage.sprite != HitImg)
                {
                    CurImage.sprite = HitImg;
                }
                break;
        }
    }

}
