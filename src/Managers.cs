using UnityEngine;

/// <summary>
/// Static access to the managers on this GameObject, set in Awake so every Start can use them.
/// </summary>
public class Managers : MonoBehaviour
{
    public static GameManager Game { get; private set; }
    public static PlayerManager Player { get; private set; }
    public static UIController Interface { get; private set; }
    public static PauseManager Pause { get; private set; }
    public static TimerManager Timer { get; private set; }
    public static ControlsManager Controls { get; private set; }

    void Awake()
    {
        Game = GetComponent<GameManager>();
        Player = GetComponent<PlayerManager>();
        Interface = GetComponent<UIController>();
        Pause = GetComponent<PauseManager>();
        Timer = GetComponent<TimerManager>();
        Controls = GetComponent<ControlsManager>();
    }
}
