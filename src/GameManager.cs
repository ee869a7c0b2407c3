using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public MonoPull pull;

    public MissionManager taskController;

    public BotController botController;

    public PoliceManager policeManager;

    public Transform player;

    void Start()
    {
        // Runs on every scene load, including restarts.
        MIBEVO_Show.Instance.ShowNow();

        // The previous scene may have left timeScale at 0.
        Managers.Pause.Play();

        taskController.Init();

        // The saved level is loaded by now.
        botController.Init();
        policeManager.EnablePolice(DataContainer.Data.LevelCurrent);
    }

    public void Restart()
    {
        Managers.Interface.SetLoading();
        SceneManager.LoadScene("Game");
    }

    public void LoadMenu()
    {
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// 3 becomes 4 with LevelMax at least 4, so replaying a level keeps a higher LevelMax; 15 wraps
    /// to 1 with LevelMax unchanged. Progress is saved before the load so the new scene reads it.
    /// </summary>
    public void MoveNextLevel()
    {
        Managers.Interface.SetLoading();

        //Количество уровней
        if (DataContainer.Data.LevelCurrent < 15)
        {
            DataContainer.Data.LevelCurrent++;

            DataContainer.Data.LevelMax = Mathf.Max(DataContainer.Data.LevelMax, DataContainer.Data.LevelCurrent);
        }
        else
        {
            DataContainer.Data.LevelCurrent = 1;
        }

        DataContainer.Data.SavePlayerData();

        SceneManager.LoadScene("Game");
    }

    public void GameOver()
    {
        Managers.Interface.FailPanel();
    }
}
