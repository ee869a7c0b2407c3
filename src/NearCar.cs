/*
 * Trigger on a car that tells the UI and the player when the player enters or leaves hijack range.
 */
using UnityEngine;

public class NearCar : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Messenger.Broadcast("CAR_CAN_BE_HIJACKED");
            other.SendMessage("AddCarToHijack", this.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The hide message is only broadcast while the player is on foot; RemoveCarToHijack is
            // sent either way.
            if(Managers.Player.status==PlayerManager.playerState.outCar)
            {
                Messenger.Broadcast("CAR_CANNOT_BE_HIJACKED");
            }
            other.SendMessage("RemoveCarToHijack", this.gameObject);

            
        }
    }
}
