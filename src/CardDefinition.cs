/*
 * Stores one bingo card asset: its name and number, the payouts for three, four and five matches,
 * and a 5x5 grid of values held as five row arrays.
 */
using UnityEngine;

[CreateAssetMenu(fileName = ("Card "), menuName = "Card Definition", order = 4)]
public class CardDefinition : ScriptableObject
{
    [Header("Card ID")]
    public string Name;
    public int GameCardNumber = 1;

    [Header("Payout Amounts")]
    public int Three = 4;
    public int Four = 20;
    public int Five = 100;

    [Header("Card Values (row/column definitions)")]
    [SerializeField]
    public int[] R0 = new int[5];
    public int[] R1 = new int[5];
    public int[] R2 = new int[5];
    public int[] R3 = new int[5];
    public int[] R4 = new int[5];

    [SerializeField]
    public int[][] GetLayout()
    {
        return new int[][]
        {
             R0,R1,R2,R3,R4
        };
    }

    /// <summary>
    /// Scans the grid row by row and returns the first cell holding val as (row, column), so a
    /// value at R2[3] gives (2, 3). Values outside 1 to 25 return (-1, -1) without logging, and a
    /// value missing from the grid logs an error and also returns (-1, -1).
    /// </summary>
    public Vector2Int GetValIndex(int val)
    {
        int[][] Layout = GetLayout();
        Vector2Int final = new Vector2Int(-1, -1);
        if (val <= 0 || val > 25)
            return final;

        for (int r = 0; r < 5; r++)
        {
            for (int c = 0; c < 5; c++)
            {
                if (Layout[r][c] == val)
                {
                    final = new Vector2Int(r, c);
                    return final;
                }
            }
        }

        Debug.LogError("Searching FAILED!...Check Card Definition for missing number\r\n - Card: " + Name + "\r\n - Number: " + val, this);
        return final;
    }
}
