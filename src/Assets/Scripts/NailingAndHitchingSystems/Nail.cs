/*
 * Pairs one FixedJoint with the wall anchor transform that it stays pinned to.
 */
using UnityEngine;
public struct Nail
{
    public FixedJoint joint;
    public Transform nailPoint;

    public Nail(FixedJoint newJoint, Transform anchorPoint)
    {
        joint = newJoint;
        nailPoint = anchorPoint;
    }


}
