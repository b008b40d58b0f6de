/*
 * Deactivates its parent object through a private SelfClose; Start and Update are empty.
 */
using UnityEngine;

public class EnemyCreateEffect : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void SelfClose()
    {
        transform.parent.gameObject.SetActive(false);
    }
}
