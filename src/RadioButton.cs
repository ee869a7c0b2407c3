/*
 * Only broadcasts RADIO_CLICKED; listeners decide what it does.
 */
using UnityEngine;

public class RadioButton : MonoBehaviour
{
    public void Click()
    {
        Messenger.Broadcast("RADIO_CLICKED");
    }
}
