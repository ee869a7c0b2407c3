/*
 * Broadcasts the steering-type click and switches steering to the wheel mode.
 */
using UnityEngine;

public class WheelButton : MonoBehaviour
{
    public void Click()
    {
        Messenger.Broadcast("TYPE_OF_STEERING_CLICKED");

        Managers.Controls.ChangeSteering("Wheel");
    }
}
