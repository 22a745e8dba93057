/*
 * Lets the player carry one rigidbody using the right mouse button. Update only records the click,
 * and FixedUpdate acts on it: it picks up when the hand is empty and drops otherwise. While an
 * item is held, its gravity is off, it is moved to pickUpPoint on each physics step, and a line is
 * drawn to it. Picking up an object clears all of its nail attachments.
 */
using UnityEngine;

public class PickupHand : MonoBehaviour
{
    [SerializeField]
    private float pickUpRange = 100f;

    private RaycastHit hit;
    [SerializeField]
    private Transform pickupAim;
    [SerializeField]
    private Transform pickUpPoint;
    [SerializeField]
    private LayerMask mask;
    public Rigidbody pickUpItem;
    [SerializeField]
    private LineRenderer line;
    [SerializeField]
    private Vector3 lineOffset;
    private bool rightClicked;

    void Update()
    {
        // Button-down events are read in Update because they can be missed between fixed steps;
        // the flag carries the click into FixedUpdate.
        if (Input.GetMouseButtonDown(1))
            rightClicked = true;
    }

    void FixedUpdate()
    {
        if (rightClicked)
        {
            rightClicked = false;
            if (pickUpItem == null)
            {
                PickUp();
            }
            else
            {
                DropItem();
            }
        }

        if (pickUpItem != null)
        {
            pickUpItem.MovePosition(pickUpPoint.position);
            line.enabled = true;
            // lineOffset is in this transform's local space, so the start of the line follows its
            // rotation.
            line.SetPosition(0, transform.position + (transform.TransformDirection(lineOffset)));
            line.SetPosition(1, pickUpItem.gameObject.transform.position);

        }
        else
        {
            line.enabled = false;
        }
    }

    public void DropItem()
    {
        pickUpItem.useGravity = true;
        pickUpItem = null;
    }
    private void PickUp()
    {
        Vector3 aimOrigin = (pickupAim != null) ? pickupAim.position : transform.position;
         Vector3 aimDirection = (pickupAim != null) ? pickupAim.forward : transform.forward;

        if (Physics.Raycast(aimOrigin, aimDirection, out hit, pickUpRange, mask))
        {
            // Objects tagged Fixed are never picked up, and hits without a rigidbody are ignored.
            if (hit.transform.CompareTag("Fixed") == false)
            {
                if (hit.rigidbody != null)
                {
                    pickUpItem = hit.rigidbody;
                    pickUpItem.useGravity = false;

                    AttachableObject attachableObject = pickUpItem.transform.GetComponent<AttachableObject>();

                    if (attachableObject != null)
                    {
                        attachableObject.ClearAttachments();
                    }
                }
            }
        }

    }
}
