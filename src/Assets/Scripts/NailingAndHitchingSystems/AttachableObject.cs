/*
 * Holds the nail attachments that join this object to other transforms and keeps their joints
 * synced on every physics step. Attach groups nails by the hit transform: the first nail onto a
 * transform creates an Attachment with a new anchor GameObject, and later shots onto the same
 * transform go to AddAttachStrength. RemoveAttachment destroys an attachment's joints.
 * ClearAttachments removes every attachment and then this component.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AttachableObject : MonoBehaviour
{
    public List<Attachment> attachments;

    private void FixedUpdate()
    {
        for (int i = 0; i < attachments.Count; i++)
        {
            attachments[i].UpdateAttachments();
        }
    }
    public void ClearAttachments()
    {
        // Walks backwards because RemoveAttachment removes from this same list, and a forward
        // index would skip entries.
        for (int i = attachments.Count - 1; i >= 0; i--)
        {
            RemoveAttachment(attachments[i]);
        }

        // Destroys only this component; NailGun adds a fresh one the next time this object is
        // nailed.
        Destroy(this);
    }

    public void Attach(RaycastHit attachPoint, RaycastHit nailHitPoint, Vector3 attachDirection, float nailStrength)
    {
        // A second shot onto the same wall transform reinforces the existing attachment instead of
        // creating another one.
        Attachment attachment = CheckIfAttachmentExists(attachPoint.transform);

        if (attachment != null)
        {
            AddAttachStrength(attachment, attachPoint, nailHitPoint, nailStrength);
            return;
        }

        Transform attachAnchor = new GameObject().transform;

        attachAnchor.name = "Attachment : " + (attachments.Count + 1) + " | Nail: 1";


        attachAnchor.position = attachPoint.point;
        // Stores the surface normal vector as Euler angles; Attachment reads these back,
        // normalized, as the joint axis.
        attachAnchor.eulerAngles = attachPoint.normal;

        // Parenting makes the anchor move with the hit transform, and Attachment reads this parent
        // as wallTransform.
        attachAnchor.parent = attachPoint.transform;

        attachment = new Attachment(this, nailHitPoint, attachAnchor, nailStrength);
        attachments.Add(attachment);
    }

    private Attachment CheckIfAttachmentExists(Transform wallTransform) //Checks the wall being nailed and returns the relevant attachment
    {
        // Creates the list lazily on first use; an empty list cannot hold a match, so it returns
        // null.
        if (attachments == null)
        {
            attachments = new List<Attachment>();
            return null;
        }
        Attachment attach = attachments.Find(item => item.wallTransform == wallTransform);
        if (attach == null)
            Debug.Log("No Attachment exists between " + transform.name + " and " + wallTransform);

        return attach;
    }

    public void AddAttachStrength(Attachment attachment, RaycastHit attachPoint, RaycastHit nailHitPoint, float nailStrength)
    {
        // The check is on the number of attachments, not nails. A new joint is added only while
        // fewer than two attachments exist; otherwise the shot only raises the threshold. In both
        // cases breakThreshold grows by nailStrength, so 20 becomes 40 after a second nail.
        if (attachments.Count < 2)
        {
            Transform attachAnchor = new GameObject().transform;

            attachAnchor.name = "Attachment : " + (attachments.Count + 1) + " | Nail: " + (attachment.nails.Count + 1);


            attachAnchor.position = attachPoint.point;
            attachAnchor.eulerAngles = attachPoint.normal;

            attachAnchor.parent = attachPoint.transform;

            attachment.NewNail(nailHitPoint, attachAnchor);
            attachment.breakThreshold += nailStrength;
        }
        else
        {
            attachment.breakThreshold += nailStrength;
        }
    }

    public void RemoveAttachment(Attachment attachment)
    {
        // Destroys each nail's FixedJoint component, which releases the physical link, before the
        // attachment is dropped from the list.
        for (int i = 0; i < attachment.nails.Count; i++)
            Destroy(attachment.nails[i].joint);

        attachments.Remove(attachment);
    }

}
