/*
 * Holds a single GameSet between scenes: CommitGame fills the slot, spending its deposit first
 * when asked, and refuses while full; ConsumeGame empties it and returns the held set, or an empty
 * set when nothing was committed.
 */
using UnityEngine;

public class GameDefinition : MonoBehaviour
{
    GameSet _GS;
    public bool ConsumableGSLoaded;

    public static GameDefinition _Instance;
    public void Awake()
    {
        if (_Instance != null)
        {
            // Only the duplicate component is destroyed; its GameObject still reaches
            // DontDestroyOnLoad.
            DestroyImmediate(this);
        }
        else
        {
            _Instance = this;
        }
        DontDestroyOnLoad(gameObject);
    }
    

    public  bool CommitGame(GameSet GS, bool CreditsDeducted = true)
    {
        // When credits were not yet deducted, they are spent here, only while the slot is free.
        if (!CreditsDeducted && !ConsumableGSLoaded)
        {
            Debug.Log("Reducing Credits By " + GS.CreditsDeposited);
            CreditManager.PlayerSpendCredits(GS.CreditsDeposited);
        }
            
        if (!ConsumableGSLoaded)
        {
            _GS = GS;
        }
        else
        {
            Debug.LogError("Check Script Kid");
            return false;
        }
        ConsumableGSLoaded = true;

        return true;
    }

    public GameSet ConsumeGame()
    {
        if (ConsumableGSLoaded)
        {
            ConsumableGSLoaded = false;
            GameSet gsTemp = _GS;
            // The slot is reset to an empty set after handing out.
            _GS = new GameSet(-1);
            return gsTemp;
        }
        else
        {
            Debug.LogError("Check Script Kit");
            return GameSet.EmptyGameSet();
        }


    }

}
