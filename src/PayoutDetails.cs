/*
 * Collects each card's final win into the static six-slot CardResults. It then shows the per-card
 * amounts and their sum on the payout labels.
 */
using UnityEngine;
using TMPro;
using RenlaRa;


public class PayoutDetails : MonoBehaviour {

    /// <summary>
    /// Shared by every instance and by static callers. Slot i belongs to card i.
    /// </summary>
    public static int[] CardResults = new int[6];

    public static FinalCardPayout C1Payout, C2Payout, C3Payout, C4Payout, C5Payout, C6Payout;
    public static int C1Score, C2Score, C3Score, C4Score, C5Score, C6Score;
    public AchievementManager Achievements;
    #region References

    public TMP_Text txtTotalPay;
    public TMP_Text txtC1Pay;
    public TMP_Text txtC2Pay;
    public TMP_Text txtC3Pay;
    public TMP_Text txtC4Pay;
    public TMP_Text txtC5Pay;
    public TMP_Text txtC6Pay;
    public TMP_Text txtC1More;
    public TMP_Text txtC2More;
    public TMP_Text txtC3More;
    public TMP_Text txtC4More;
    public TMP_Text txtC5More;
    public TMP_Text txtC6More;
    #endregion References

    public FinalCardPayout[] CPay;
    public int TotalPayout;

    public bool isScoreReportable;

    public void Awake() {
        // Awake and Reset both replace the array with six zeros.
        CardResults = new int[6]; 
    }


    public void Reset() {
        CardResults = new int[6];
        txtTotalPay.text = string.Empty;
        txtC1Pay.text = string.Empty;
        txtC2Pay.text = string.Empty;
        txtC3Pay.text = string.Empty;
        txtC4Pay.text = string.Empty;
        txtC5Pay.text = string.Empty;
        txtC6Pay.text = string.Empty;

        TotalPayout = 0;
    }

    /// <summary>
    /// Keeps the payout for the card and copies its FinalWinAmount into CardResults. An index
    /// outside 0 to 5 is ignored.
    /// </summary>
    public static void WriteCardPayout(int index, FinalCardPayout payout) {
        switch (index) {
            case 0:
                C1Payout = payout;
                CardResults[0] = C1Payout.FinalWinAmount;
                break;
            case 1:
                C2Payout = payout;
                CardResults[1] = C2Payout.FinalWinAmount;
                break;
            case 2:
                C3Payout = payout;
                CardResults[2] = C3Payout.FinalWinAmount;
                break;
            case 3:
                C4Payout = payout;
                CardResults[3] = C4Payout.FinalWinAmount;
                break;
            case 4:
                C5Payout = payout;
                CardResults[4] = C5Payout.FinalWinAmount;
                break;
            case 5:
                C6Payout = payout;
                CardResults[5] = C6Payout.FinalWinAmount;
                break;
        }
    }

    /// <summary>
    /// Unlike the overload above, this one indexes the array directly, so an index outside 0 to 5
    /// throws an IndexOutOfRangeException.
    /// </summary>
    public static void WriteCardPayout(int index, int score) {
        CardResults[index] = score; // because we need to track it outside of the management scope of the disposable cards.
    }

    /// <summary>
    /// Writes each slot's amount to its label and adds it to TotalPayout. For example, results of
    /// 5, 0, 12, 0, 0 and 0 give a total of 17.
    /// </summary>
    public void BeginProcessingAndThenShowUI() {
        TotalPayout = 0;

        CPay = new FinalCardPayout[]{ C1Payout, C2Payout, C3Payout, C4Payout, C5Payout, C6Payout };

        txtC1Pay.text = CardResults[0].ToString();
        TotalPayout += CardResults[0];

        txtC2Pay.text = CardResults[1].ToString();
        TotalPayout += CardResults[1];

        txtC3Pay.text = CardResults[2].ToString();
        TotalPayout += CardResults[2];

        txtC4Pay.text = CardResults[3].ToString();
        TotalPayout += CardResults[3];

        txtC5Pay.text = CardResults[4].ToString();
        TotalPayout += CardResults[4];

        txtC6Pay.text = CardResults[5].ToString();
        TotalPayout += CardResults[5];

        txtTotalPay.text = TotalPayout.ToString();
    }
}
