/*
 * Holds the player's progress as ints and persists them through PlayerPrefs. Loading seeds
 * defaults and saves them when no FirstRun key exists. It then reads each other key only if
 * present, so a missing key leaves its field unchanged.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour
{
    public int FirstRun;

    public int TutorialCompleted;

    public int LevelMax;

    //Number ov current level
    public int LevelCurrent;

    public void LoadPlayerData()
    {
        if (PlayerPrefs.HasKey("FirstRun"))
        {
            FirstRun = PlayerPrefs.GetInt("FirstRun");
        }
        else
        {
            InitializePlayerInfo();
            // Saved at once, so the reads below find the default keys.
            SavePlayerData();
        }

        if(PlayerPrefs.HasKey("LevelMaxOpen"))
        {
            LevelMax = PlayerPrefs.GetInt("LevelMaxOpen");
        }

        if (PlayerPrefs.HasKey("LevelCurrent"))
        {
            LevelCurrent = PlayerPrefs.GetInt("LevelCurrent");
        }

        if (PlayerPrefs.HasKey("TutorialCompleted"))
        {
            TutorialCompleted = PlayerPrefs.GetInt("TutorialCompleted");
        }
    }

    public void SavePlayerData()
    {
        PlayerPrefs.SetInt("FirstRun", FirstRun);

        // LevelMax is stored under the key LevelMaxOpen, which LoadPlayerData reads back.
        PlayerPrefs.SetInt("LevelMaxOpen", LevelMax);

        PlayerPrefs.SetInt("LevelCurrent", LevelCurrent);

        PlayerPrefs.SetInt("TutorialCompleted",TutorialCompleted);

        PlayerPrefs.Save();
    }

    public void TutorialComplete()
    {
        TutorialCompleted = 1;
        SavePlayerData();
    }

    void InitializePlayerInfo()
    {
        FirstRun = 1;
        TutorialCompleted = 0;
        LevelCurrent = 1;
        LevelMax = 1;
    }

    /// <summary>
    /// Editor context-menu action that deletes all PlayerPrefs, not only these four keys.
    /// </summary>
    [ContextMenu("Clear prefs")]
    void ClearPrefs()
    {
        PlayerPrefs.DeleteAll();

    }

}
