/*
 * Takes the collider's world-space bounds once at Start and logs their center, size, minimum and
 * maximum. Later movement of the object is not reflected in the log.
 */
using UnityEngine;

public class ColliderBounds : MonoBehaviour
{
    private Collider m_Collider;

    private Vector3 m_Center;
    private Vector3 m_Size;
    private Vector3 m_Min;
    private Vector3 m_Max;

    // Start is called before the first frame update
    void Start()
    {
        m_Collider = GetComponent<Collider>();

        m_Center = m_Collider.bounds.center;
        m_Size = m_Collider.bounds.size;
        m_Min = m_Collider.bounds.min;
        m_Max = m_Collider.bounds.max;

        OutputData();
    }

    void OutputData()
    {

        Debug.Log("Collider Center : " + m_Center);
        Debug.Log("Collider Size : " + m_Size);
        Debug.Log("Collider bound Minimum : " + m_Min);
        Debug.Log("Collider bound Maximum : " + m_Max);


    }
}
