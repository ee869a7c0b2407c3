/*
 * Activates the first police cars for a level, taking the count from maxNumberOfPolice indexed by
 * the level number.
 */
using UnityEngine;

public class PoliceManager : MonoBehaviour {

    public int[] maxNumberOfPolice;

    public GameObject[] policeCars;

    public void EnablePolice (int currentLevel)
    {
        for(int i=0; i<maxNumberOfPolice[currentLevel]; i++)
        {
            policeCars[i].SetActive(true);
        }
    }
}
