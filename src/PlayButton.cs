/*
 * Broadcasts PLAY_CLICKED and also calls the interface's Play directly.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour {

    public void Click()
    {
        Messenger.Broadcast("PLAY_CLICKED");
        Managers.Interface.Play();
    }
}
