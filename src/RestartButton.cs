/*
 * Broadcasts the restart, resumes time, then reloads the game scene.
 */
using UnityEngine;

public class RestartButton : MonoBehaviour {

    public void Click()
    {
        Messenger.Broadcast("RESTART_CLICKED");

        Managers.Pause.Play();

        Managers.Game.Restart();
    }
}
