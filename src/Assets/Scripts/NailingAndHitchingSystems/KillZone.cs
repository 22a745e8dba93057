using System.Runtime.CompilerServices;
using UnityEngine;

public class KillZone : MonoBehaviour
{
    private Vector3 originalPos;

    // Start is called before the first frame update
    void Start()
    {
        originalPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
    }

    void OnCollisionEnter(Collision collision)
    {

        if(collision.collider.tag == "KillZone")
        {
            transform.position = new Vector3(originalPos.x, originalPos.y, originalPos.z);

            print("Hit!");
        }
        
    }

}
