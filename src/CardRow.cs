/*
 * Groups the five cells of one row; the constructor keeps the caller's array, so the row shares
 * its cells with CardDisplay. Setup labels each cell with RowIndex, its column and a value from
 * vals, so vals needs at least five entries.
 */
using UnityEngine;

public class CardRow
{
    public int RowIndex;
    public int[] Vals;
    public CardNumber[] Nums = new CardNumber[5];
    public CardRow() { }

    public CardRow(CardNumber[] CardNumbers)
    {
        Nums = CardNumbers;
    }
    public CardNumber this[int index]
    {
        get
        {
            return Nums[index];
        }
        set
        {
            Nums[index] = value;
        }
    }
    public void Setup(int[] vals)
    {
        Vals = vals;

        for (int i = 0; i < 5; i++)
        {
            Nums[i].Setup(RowIndex, i, Vals[i]);
        }
    }

    public void Reset()
    {
    }
}
