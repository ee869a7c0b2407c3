/*
 * Triggers game over when anything tagged Player enters this trigger.
 */
using UnityEngine;

public class LoseTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag =="Player")
        {
            Managers.Game.GameOver();
        }
    }
}
