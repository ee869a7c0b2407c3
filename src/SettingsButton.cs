/*
 * Broadcasts the settings click and opens the settings screen.
 */
using UnityEngine;

public class SettingsButton : MonoBehaviour
{
    public GameObject settingsScreen;
    public void Click()
    {
        Messenger.Broadcast("SETTINGS_CLICKED");
        settingsScreen.SetActive(true);
    }
}
