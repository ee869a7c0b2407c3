using UnityEngine;

/// <summary>
/// On a Node: the Nodes a car may go on to from this one.
/// </summary>
public class Waypoint : MonoBehaviour
{
    public GameObject[] possibleNodes;
}
