/*
 * Stops and resumes game time by setting Time.timeScale to 0 or 1, in answer to the PAUSE_CLICKED
 * and PLAY_CLICKED messages or to direct calls.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour
{
	void Start ()
    {
        Messenger.AddListener("PAUSE_CLICKED", Pause);
        Messenger.AddListener("PLAY_CLICKED", Play);
	}

    /// <summary>
    /// Unsubscribes so the messenger keeps no delegates to a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        Messenger.RemoveListener("PAUSE_CLICKED", Pause);
        Messenger.RemoveListener("PLAY_CLICKED", Play);
    }

    public void Pause()
    {
        Time.timeScale = 0f;
    }

    public void Play()
    {
        Time.timeScale = 1f;
    }
}
