using UnityEngine;

/// <summary>
/// Component with no fields and an empty Start, so it has no effect.
/// </summary>
public class LeaderboardManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
}
