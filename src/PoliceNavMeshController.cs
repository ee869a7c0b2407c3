/*
 * Drives a police car's NavMeshAgent in two modes chosen by messages. While the player is in a
 * car, it chases the target at speed 20. When the player leaves the car, it slows to 5 and heads
 * to the nearest Node. After that, each Node trigger it enters sends it on to that waypoint's
 * first listed node, as long as the player stays on foot.
 */
using UnityEngine;
using System.Collections;

public class PoliceNavMeshController : MonoBehaviour {

    public Transform target;

    private NavMeshAgent navAgent;

    void Start ()
    {
        navAgent = GetComponent<NavMeshAgent>();

        Messenger.AddListener("PLAYER_IN_CAR", FollowTarget);
        Messenger.AddListener("PLAYER_OUT_OF_CAR", CityMove);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("PLAYER_IN_CAR", FollowTarget);
        Messenger.RemoveListener("PLAYER_OUT_OF_CAR", CityMove);
    }

    void FollowTarget()
    {
        navAgent.speed = 20f;
        // The coroutine ends by itself once the status is no longer inCar, so a later
        // PLAYER_IN_CAR starts a fresh one.
        StartCoroutine(FindTarget());
    }

    IEnumerator FindTarget()
    {
        // The destination is refreshed ten times a second, and the loop condition is checked
        // before each refresh.
        while (Managers.Player.status==PlayerManager.playerState.inCar)
        {
            navAgent.SetDestination(target.position);
            yield return new WaitForSeconds(0.1f);
        }
    }

    void CityMove()
    {
        navAgent.speed = 5f;
        var nearestTargetNode = FindNode();
        navAgent.SetDestination(nearestTargetNode.transform.position);
    }

    /// <summary>
    /// Searches from radius 100, growing by 10 per pass, until a Node is found, however far. The
    /// closest Node within the sphere wins.
    /// </summary>
    GameObject FindNode()
    {
        float radius = 100f;
        GameObject targetNode = null;
        float currentDistance = float.MaxValue;
        do
        {
            Collider[] colliders = Physics.OverlapSphere(this.transform.position, radius);
            for (int i = 0; i < colliders.Length; i++)
            {
               
                if (colliders[i].CompareTag("Node"))
                {
                    // A node only replaces the current choice if it is strictly closer to this
                    // transform.
                    if (Vector3.Distance(this.transform.position, colliders[i].gameObject.transform.position) < currentDistance)
                    {
                        targetNode = colliders[i].gameObject;
                        currentDistance = Vector3.Distance(this.transform.position, colliders[i].gameObject.transform.position);
                    }
                }
            }
            // If the sphere held no Node, the next pass looks 10 units farther; once one is found
            // the loop ends after that pass.
            radius += 10f;
        } while (targetNode == null);
        return targetNode;
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Node"))
        {
            // The patrol hand-off only happens on foot, so during a chase the chase destination
            // stands.
            if(Managers.Player.status==PlayerManager.playerState.outCar)
            {
                Waypoint waypoint = other.GetComponent<Waypoint>();
                navAgent.SetDestination(waypoint.possibleNodes[0].transform.position);
            }
        }
    }
}
