/*
 * Fires a nail on left click. A masked raycast from shootPoint, or from this transform, collects
 * every hit and sorts them by distance. The nearest hit gets a nail prefab, which is parented to
 * the root when the target is tagged Fixed. For targets that are not Fixed, the gun drops the held
 * item if it was hit, pushes the rigidbody, and nails it to the next surface behind it through
 * AttachableObject if neither object is the other's child.
 */
using UnityEngine;
using System.Linq;

public class NailGun : MonoBehaviour
{
    [SerializeField]
    private float shotRange = 100f;
    [SerializeField]
    private float shotForce = 100f;
    [SerializeField]
    private float nailStrength = 20f;

    [SerializeField]
    private GameObject nailPrefab;


    private RaycastHit[] hits;
    [SerializeField]
    private Transform shootPoint;
    [SerializeField]
    private LayerMask mask;
    public ParticleSystem smokeA;
    public ParticleSystem smokeB;
    private AudioManager am;

    void Start()
    {
        am = AudioManager.instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ShootNail();

            smokeA.Play();
            smokeB.Play();
            // The smoke and the Shoot sound play on every click, even when nothing is hit.
            am.Play("Shoot");
        }

    }
    private void ShootNail()
    {
        Vector3 aimOrigin = (shootPoint != null) ? shootPoint.position : transform.position;
        Vector3 aimDirection = (shootPoint != null) ? shootPoint.forward : transform.forward;

        // RaycastAll returns hits in no set order, so they are sorted to make index 0 the nearest.
        hits = Physics.RaycastAll(aimOrigin, aimDirection, shotRange, mask).OrderBy(h => h.distance).ToArray();
        if (hits.Length != 0)
        {
            // Parenting the nail model to the hit transform makes it move with that object.
            Instantiate(nailPrefab, hits[0].point, (shootPoint != null) ? shootPoint.rotation : transform.rotation, hits[0].transform.CompareTag("Fixed") ? hits[0].transform.root : hits[0].transform);
            if (hits[0].transform.CompareTag("Fixed") == false)
            {
                // A held item would keep being moved to the hold point by PickupHand, so it is
                // dropped before nailing.
                if(GetComponent<PickupHand>().pickUpItem != null && hits[0].transform.GetComponent<Rigidbody>() == GetComponent<PickupHand>().pickUpItem){
                    GetComponent<PickupHand>().DropItem();
                }
                if(hits[0].rigidbody != null){
                    hits[0].rigidbody.AddForce(aimDirection * shotForce);
                }

                if (hits.Length > 1)
                {
                    // Rejects hits within one hierarchy so an object is never nailed to itself or
                    // to its own child.
                    if (hits[0].transform.IsChildOf(hits[1].transform) == false && hits[1].transform.IsChildOf(hits[0].transform) == false)
                    {
                        AttachableObject attachableObject = hits[0].transform.GetComponent<AttachableObject>();

                        if (attachableObject == null)
                            attachableObject = hits[0].transform.gameObject.AddComponent<AttachableObject>();

                        // hits[1] is the wall side and hits[0] is the nailed object, matching
                        // Attach's parameter order.
                        attachableObject.Attach(hits[1], hits[0], aimDirection, nailStrength);
                        AudioManager.instance.Play("Repair");
                    }
                }

            }
        }
    }
    private void OnDrawGizmos()
    {
        if (hits != null)
        {
            Gizmos.color = Color.green;
            if (hits.Length > 0)
                Gizmos.DrawSphere(hits[0].point, .1f);

            Gizmos.color = Color.red;
            if (hits.Length > 1)
                Gizmos.DrawSphere(hits[1].point, .1f);
        }
    }
}
