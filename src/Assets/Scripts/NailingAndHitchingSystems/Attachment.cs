/*
 * One Attachment links a nailed object to one wall transform through one or more nails. Each nail
 * is a FixedJoint on the nailed object paired with an anchor transform on the wall. The
 * constructor and NewNail set up joints the same way: a linecast from the anchor to the nail hit
 * gives the local anchor, and the connected anchor is placed at the anchor's position.
 * AttachableObject calls UpdateAttachments on each physics step, and ForceOnAttachment removes
 * this attachment through its owner when breakThreshold is exceeded.
 */
using UnityEngine;
using System.Collections.Generic;

public class Attachment
{
    public List<Nail> nails;

    private AttachableObject nailedData;

    private Transform nailedTransform;
    public Transform anchorTransform;
    public Transform wallTransform;

    public float breakThreshold;

    public Attachment(AttachableObject attachObj, RaycastHit _nailedPoint, Transform _wallAnchorTransform, float nailStrength)
    {
        // Casts from the wall anchor back to the nailed object; the hit point becomes the joint's
        // local anchor.
        Physics.Linecast(_wallAnchorTransform.position, _nailedPoint.point, out RaycastHit nailedHit);

        nailedData = attachObj;
        nailedTransform = _nailedPoint.transform;
        // AttachableObject parented the anchor to the hit wall transform, so this parent
        // identifies the wall.
        wallTransform = _wallAnchorTransform.parent;

        anchorTransform = _wallAnchorTransform;

        nails = new List<Nail>();

        breakThreshold = nailStrength;

        Nail nail = new Nail(nailedTransform.gameObject.AddComponent<FixedJoint>(), anchorTransform);
        nail.joint.enablePreprocessing = false;
        // Turns off auto-configuration so the connected anchor assigned below is used as given.
        nail.joint.autoConfigureConnectedAnchor = false;
        // Joint.anchor is in the nailed object's local space, so the world hit point is converted
        // first.
        nail.joint.anchor = nailedTransform.InverseTransformPoint(nailedHit.point);
        // No connectedBody is set, so this value is read as a world position that pins the nail in
        // place.
        nail.joint.connectedAnchor = _wallAnchorTransform.position;
        nail.joint.axis = _wallAnchorTransform.eulerAngles.normalized;
        nails.Add(nail);
    }

    public void ForceOnAttachment(float force)
    {
        // The comparison is strict, so a force equal to breakThreshold keeps the attachment.
        if (force > breakThreshold)
            nailedData.RemoveAttachment(this);
    }

    public void UpdateAttachments()
    {
        UpdateNailAnchors();

    }

    private void UpdateNailAnchors()
    {
        for (int i = 0; i < nails.Count; i++)
        {
            // Re-pins each joint to its anchor's current world position so the nails follow a
            // moving wall.
            nails[i].joint.connectedAnchor = nails[i].nailPoint.position;
            nails[i].joint.axis = nails[i].nailPoint.rotation.eulerAngles.normalized;
        }
    }

    public void NewNail(RaycastHit _nailedPoint, Transform _wallAnchorTransform)
    {
        // Adds another FixedJoint to the same nailed object; one object can carry several joints.
        Nail nail = new Nail(nailedTransform.gameObject.AddComponent<FixedJoint>(), _wallAnchorTransform);
        Physics.Linecast(_wallAnchorTransform.position, _nailedPoint.point, out RaycastHit nailedHit);
        nail.joint.autoConfigureConnectedAnchor = false;
        nail.joint.anchor = nailedTransform.InverseTransformPoint(nailedHit.point);
        nail.joint.connectedAnchor = _wallAnchorTransform.position;
        nail.joint.axis = _wallAnchorTransform.eulerAngles.normalized;
        nails.Add(nail);
    }
}
