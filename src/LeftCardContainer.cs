/*
 * Holds six card displays and runs SetupCardForPreview on every one of them through DestroyCards.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeftCardContainer : MonoBehaviour
{
    public CardDisplay C1;
    public CardDisplay C2;
    public CardDisplay C3;
    public CardDisplay C4;
    public CardDisplay C5;
    public CardDisplay C6;

    public CardDisplay[] C;
    public GameObject[] Cards;

    public void Awake()
    {
        // Rebuilds C from C1 to C6, replacing anything assigned to C before; an unassigned slot
        // makes DestroyCards throw.
        C = new CardDisplay[] { C1, C2, C3, C4, C5, C6 };
    }

    public void DestroyCards()
    {
        foreach (CardDisplay cur in C)
        {
            cur.SetupCardForPreview();
        }
    }

    public void ActivateCard(int index)
    {
    }
}
