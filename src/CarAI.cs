using UnityEngine;

/// <summary>
/// A bot car: drives on its NavMeshAgent from Node to Node. BotController subscribes the events.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
public class CarAI : MonoBehaviour
{
    // Far bots with this flag are not returned to the pool.
    public bool dontDestroy;

    public event System.Action<CarAI> OnDestroy;
    public event System.Action<CarAI> OnDetached;
    public event System.Action<CarAI> OnAttached;

    /// <summary>
    /// Called on every spawn: heads for the nearest Node.
    /// </summary>
    public void Init()
    {
        GameObject nearest = null;
        foreach (GameObject node in GameObject.FindGameObjectsWithTag("Node"))
        {
            if (nearest == null || Vector3.Distance(transform.position, node.transform.position) < Vector3.Distance(transform.position, nearest.transform.position))
            {
                nearest = node;
            }
        }

        if (nearest != null)
        {
            GetComponent<NavMeshAgent>().SetDestination(nearest.transform.position);
        }
    }

    /// <summary>
    /// On reaching a Node, goes on to one of its possibleNodes at random.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Node"))
        {
            Waypoint waypoint = other.GetComponent<Waypoint>();
            GetComponent<NavMeshAgent>().SetDestination(waypoint.possibleNodes[Random.Range(0, waypoint.possibleNodes.Length)].transform.position);
        }
    }
}
