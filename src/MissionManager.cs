/*
 * Activates the objects for the current level. Init loads saved player data, reads LevelCurrent,
 * deactivates every mission object and then activates only the one for that level.
 */
using UnityEngine;

public class MissionManager : MonoBehaviour
{
    int currentMission;

    public GameObject[] objectsInMission;
 
    public void Init ()
    {
        TurnOffObjects();

        DataContainer.Data.LoadPlayerData();

        currentMission = DataContainer.Data.LevelCurrent;

        SetMissionObjects(currentMission);
    }

    public void SetMissionObjects(int mission)
    {
        TurnOffObjects();
        TurnOnObjects(mission);
    }

    void TurnOffObjects()
    {
        foreach (GameObject missionObject in objectsInMission)
        {
            if(missionObject == null)
            {
                Debug.Log("There is no objects in mission:");
                continue;
            }

            missionObject.SetActive(false);
        }
    }

    void TurnOnObjects(int mission)
    {
        // Levels count from 1, so level 1 uses element 0; a null slot is logged and nothing is
        // activated.
        if (objectsInMission[mission - 1] == null)
        {
            Debug.Log("There is no objects in mission");
            return;
        }

        objectsInMission[mission - 1].SetActive(true);
    }
}
