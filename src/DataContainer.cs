using UnityEngine;

/// <summary>
/// Static access to the PlayerData on this GameObject.
/// </summary>
public class DataContainer : MonoBehaviour
{
    public static PlayerData Data { get; private set; }

    void Awake()
    {
        Data = GetComponent<PlayerData>();
    }
}
