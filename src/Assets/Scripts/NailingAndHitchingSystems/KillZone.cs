/*
 * Moves this object back to its starting position whenever it collides with a collider tagged
 * KillZone.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class KillZone : MonoBehaviour
{
    private Vector3 originalPos;

    // Start is called before the first frame update
    void Start()
    {
        originalPos = gameObject.transform.position;
    }

    void OnCollisionEnter(Collision collision)
    {

        if(collision.collider.tag == "KillZone")
        {
            transform.position = originalPos;

            print("Hit!");
        }
        
    }

}
