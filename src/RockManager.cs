/*
 * Remembers where the rocks stand when it wakes and puts each rock back there, shown, on reset.
 */
using UnityEngine;

public class RockManager : MonoBehaviour
{
    public static RockManager instance;
    public GameObject[] RockArray;
    Vector3[] rockPositions;

    void Awake ()
    {
        if (instance == null)
            instance = this;

        // These are world positions, taken once in Awake.
        rockPositions = new Vector3[RockArray.Length];
        for (int i = 0; i < RockArray.Length; i++) {
            rockPositions[i] = RockArray[i].transform.position;
        }
    }

    public void ResetRocks ()
    {
        for (int i = 0; i < RockArray.Length; i++) {
            RockArray[i].SetActive(true);
            RockArray[i].transform.position = rockPositions[i];
        }
    }
}
