/*
 * Broadcasts the pause request; PauseManager and UIController both listen for it.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour
{
    public void Pause()
    {
        Messenger.Broadcast("PAUSE_CLICKED");
    }
}
