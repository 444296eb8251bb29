using UnityEngine;

/// <summary>
/// Holds the card layouts and card state presets, reached through the static _Instance.
/// </summary>
public class CardDefHolder : MonoBehaviour {
    public CardDefinition[] CardDefs;   //array containing card layout defs (6 in standard game)
    public CardStateDef[] CardStateDefs; //array containing state defs for (soon-to-be) procedurally generated card layout presets

    //singleton instance
    public static CardDefHolder _Instance;

    private void Start()
    {
        //assign singleton instance if none found
        if (_Instance == null) {
            _Instance = this;
        } else if (_Instance != this) //if others found (somehow), destroy all but initial instance
        {
            // Destroys the whole duplicate GameObject, including any other components on it.
            DestroyImmediate(gameObject);
        }
    }

    public CardDefinition GetCardDefinition(int index)
    {
        if (CardDefs == null) { CardDefs = new CardDefinition[6]; }

        // Indexes are 1-based card ids, so card 1 reads slot 0. An array created on the line above
        // holds only nulls.
        return CardDefs[index - 1];
    }

    public CardStateDef GetCardStateDef(int index)
    {
        if (CardStateDefs == null)
        {
            return null;
        }

        // Same 1-based mapping as GetCardDefinition.
        return CardStateDefs[index - 1];
    }

    public void SetCardStateDef(int index, CardStateDef CSD)
    {
        if (CardStateDefs == null) { CardStateDefs = new CardStateDef[6]; }
        CardStateDefs[index - 1] = CSD;
        
    }
}
