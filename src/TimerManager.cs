using UnityEngine;

/// <summary>
/// The mission countdown. It counts scaled time, so a pause stops it.
/// </summary>
public class TimerManager : MonoBehaviour
{
    // Seconds for the mission, set in the inspector.
    public float missionTime;

    public float timeToEnd
    {
        get;
        private set;
    }

    private bool running;

    public void Activate()
    {
        timeToEnd = missionTime;
        running = true;
    }

    /// <summary>
    /// TIME_UPDATED every frame while running; TIME_IS_UP once at 0, and the countdown stops.
    /// </summary>
    void Update()
    {
        if (!running)
        {
            return;
        }

        timeToEnd -= Time.deltaTime;

        if (timeToEnd <= 0f)
        {
            timeToEnd = 0f;
            running = false;
        }

        Messenger.Broadcast("TIME_UPDATED");

        if (!running)
        {
            Messenger.Broadcast("TIME_IS_UP");
        }
    }
}
