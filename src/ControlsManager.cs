using UnityEngine;

/// <summary>
/// Switches the car's steering control: the one named by the mode shows, the others hide.
/// </summary>
public class ControlsManager : MonoBehaviour
{
    public GameObject[] steeringControls;

    public void ChangeSteering(string mode)
    {
        foreach (GameObject control in steeringControls)
        {
            control.SetActive(control.name == mode);
        }
    }
}
