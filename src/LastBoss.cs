/*
 * Logs the saved map and event ranks on Start, and destroys this object once eventRank is 8 or
 * more.
 */
using UnityEngine;

public class LastBoss : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Debug.Log("現在のマップランクは" + SavableSingleton<SaveData>.Instance.mapRank + "Eventランクは" + SavableSingleton<SaveData>.Instance.eventRank);

        if (SavableSingleton<SaveData>.Instance.eventRank >= 8)
        {
            Destroy(this.gameObject);
        }

    }

}
