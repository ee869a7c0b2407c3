/*
 * Broadcasts TAKE_CAR, then hides itself until something shows it again.
 */
using UnityEngine;

public class TakeCarButton : MonoBehaviour
{
    public void Click()
    {
        Messenger.Broadcast("TAKE_CAR"); 

        gameObject.SetActive(false);
    }
}
