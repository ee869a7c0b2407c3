/*
 * Starts the timer, first showing the tutorial if saved data marks it unfinished.
 */
using UnityEngine;

public class Missin1Button : MonoBehaviour
{
    public GameObject tutorial;

    public void Click()
    {
        if(DataContainer.Data.TutorialCompleted==0)
        {
            tutorial.SetActive(true);
        }

        Managers.Timer.Activate();
    }
}
