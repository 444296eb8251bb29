/*
 * Pages through a TMP text using the back and forward buttons, keeping CurrentPage and the text's
 * pageToDisplay in step. A credit table and a payout table are each shown only while their
 * configured page is current.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PageView : MonoBehaviour {

    public TMP_Text _text;
    public TMP_Text CurrentPageDisplay;
    public int CreditTableShownOnPage = 2;
    public int PayoutTableShownOnPage = 6;
    public GameObject CreditTable;
    public GameObject PayoutTable;
    public int NumberOfPages = 10;
    bool CreditTableGoAway = false;
    bool PayoutTableGoAway = false;
    public int CurrentPage = 1;
    int PageCount;

    public Button Back;
    public Button Foward;

    bool _canGoBack;
    bool _canGoFoward = true;
    /// <summary>
    /// Each setter stores the flag and also sets the matching button's interactable state, so the
    /// two cannot differ.
    /// </summary>
    bool canGoBack {
        get {
            return _canGoBack;
        }
        set {
            _canGoBack = value;
            Back.interactable = value;
        }
    }


    bool canGoFoward {
        get {
            return _canGoFoward;
        }
        set {
            _canGoFoward = value;
            Foward.interactable = value;
        }
    }
    // Use this for initialization
    public void Awake() {
        // The page count is copied once, so changing NumberOfPages after Awake has no effect on
        // the forward limit.
        PageCount = NumberOfPages;
        CurrentPage = 1;
        CurrentPageDisplay.text = CurrentPage.ToString();
        canGoFoward = true;
        canGoBack = false;
    }

    /// <summary>
    /// Forward stops at PageCount. For example, with 10 pages, moving to page 10 disables the
    /// forward button.
    /// </summary>
    public void onGoFoward() {
        if (canGoFoward) {
            CurrentPage++;
            _text.pageToDisplay++;
            CurrentPageDisplay.text = CurrentPage.ToString();
            HandleTableVisibility();
           
            if (CurrentPage == PageCount) {
                canGoFoward = false;
            }
            else {
                canGoFoward = true;
            }
            canGoBack = true;
        }
    }

    public void onGoBackward() {
        if (canGoBack) {
            CurrentPage--;
            _text.pageToDisplay--;
            CurrentPageDisplay.text = CurrentPage.ToString();
            HandleTableVisibility();
        }
        // The back state is recomputed even when the move was refused, and forward is always
        // re-enabled.
        if (CurrentPage == 1) {
            canGoBack = false;
        }
        else {
            canGoBack = true;
        }
        canGoFoward = true;
    }

    /// <summary>
    /// Any table shown for the previous page is hidden first. For example, leaving page 2 hides the
    /// credit table, and reaching page 6 shows the payout table.
    /// </summary>
    public void HandleTableVisibility() {
        if (CreditTableGoAway) { // if it was allowed to appear, then vanish upon pressing the button again
            CreditTableGoAway = false;
            CreditTable.SetActive(false);
        }
        if (PayoutTableGoAway) {
            PayoutTable.SetActive(false);
            PayoutTableGoAway = false;
        }

        // The checks to see if we are on the right page to "spawn" the goodies
        if (CurrentPage == CreditTableShownOnPage) {
            CreditTable.SetActive(true);
            CreditTableGoAway = true;
        }
        if (CurrentPage == PayoutTableShownOnPage) {
            PayoutTable.SetActive(true);   
            PayoutTableGoAway = true;
        }
    }
}
