/*
 * Resumes time, then advances to the next level through the game manager.
 */
using UnityEngine;

public class NextLevelButton : MonoBehaviour
{
    public void Click()
    {
        Managers.Pause.Play();

        Managers.Game.MoveNextLevel();
    }
}
