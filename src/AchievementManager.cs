/*
 * Keeps an earned flag for each achievement id in PlayerPrefs under an "EARNED_" prefix and
 * exposes it through a string indexer on a single static instance. Reading an id that has no key
 * creates that key as 0 and saves it. Writing true stores 1 and, when the local user is signed in,
 * also forwards the unlock and records a second flag. DebugPrint walks the static id list and logs
 * every flag through the same indexer.
 */
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    public static AchievementManager _Instance;
    /// <summary>
    /// Filled by the first Awake that finds it null, and not replaced afterwards; DebugPrint
    /// iterates it only after checking that an instance exists.
    /// </summary>
    public static string[] achievementEnum;

    // Achievement ids unlocked from PlayServicesHelper.FinishedGame
    public const string _Taste_Of_Failure = "ACHIEVEMENT_ID_1";
    public const string _Dirty_600 = "ACHIEVEMENT_ID_2";
    public const string _Robin_Hood = "ACHIEVEMENT_ID_3";
    public const string _Fat_King = "ACHIEVEMENT_ID_4";

    public void Awake()
    {
        // DestroyImmediate(this) removes only the component, and the live _Instance stays.
        if (_Instance != null)
        {
            DestroyImmediate(this);
            return;
        }

        _Instance = this;

        // Reflect the enum values here:
        if (achievementEnum == null)
        {
            achievementEnum = new string[]
            {
                "ACHIEVEMENT_ID_1",
                "ACHIEVEMENT_ID_2",
                "ACHIEVEMENT_ID_3",
                "ACHIEVEMENT_ID_4",
                "ACHIEVEMENT_ID_5",
                "ACHIEVEMENT_ID_6",
                "ACHIEVEMENT_ID_7",
                "ACHIEVEMENT_ID_8",
                "ACHIEVEMENT_ID_9"
            };
        }
    }

    /// <summary>
    /// The getter has a side effect: the first read of any id creates and saves its key as 0. Only
    /// a stored 1 counts as earned; any other stored integer reads false.
    /// </summary>
    public bool this[string gpid]
    {
        get
        {
            if (PlayerPrefs.HasKey("EARNED_" + gpid))
            {
                if (PlayerPrefs.GetInt("EARNED_" + gpid) == 1)
                    return true;
                else
                    return false;
            }
            else
            {
                PlayerPrefs.SetInt("EARNED_" + gpid, 0);
                PlayerPrefs.Save();
                return false;
            }
        }

        // Assigning false does nothing, so this setter never clears an earned flag.
        set
        {
            Debug.Log("Setting GPID" + gpid);

            if (value)
            {
                PlayerPrefs.SetInt("EARNED_" + gpid, 1);
                
                if (Social.localUser.authenticated)
                {                   
                    UI._Instance.GooglePlayGod.UnlockAchievement(gpid);

                    // A stored 1 stays 1, so unlocking twice while signed in keeps GOOGLEEARNED.
                    if (!PlayerPrefs.HasKey("GOOGLEEARNED_" + gpid))
                    {
                        PlayerPrefs.SetInt("GOOGLEEARNED_" + gpid, 1);
                    }
                    else if (PlayerPrefs.GetInt("GOOGLEEARNED_" + gpid) != 1)
                    {
                        PlayerPrefs.SetInt("GOOGLEEARNED_" + gpid, 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("GOOGLEEARNED_" + gpid, 1);
                    }

                    PlayerPrefs.Save();
                }
                else
                {
                    // When signed out, the second flag is written as 0 even if an earlier
                    // signed-in unlock had set it to 1.
                    PlayerPrefs.SetInt("GOOGLEEARNED_" + gpid, 0);
                    PlayerPrefs.Save();
                }

                PlayerPrefs.Save();
            }
        }
    }

    public static void DebugPrint()
    {
        if (_Instance == null)
            return;

        foreach (var achievement in achievementEnum)
        {
            Debug.Log("ACHIEVEMENT: " + achievement + "\tEARNED: "+_Instance[achievement]);
        }
    }
}
