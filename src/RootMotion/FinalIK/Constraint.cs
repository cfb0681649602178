/*
 * Constraints that pull a Transform toward a stored world position or rotation, by weight, on each
 * UpdateConstraint call. The abstract base holds the transform and weight and counts as valid only
 * when the transform is set. Each subclass does nothing when weight is zero or negative or the
 * transform is missing.
 */
using UnityEngine;

namespace RootMotion.FinalIK
{

    [System.Serializable]
    public abstract class Constraint
    {

        public Transform transform;
        public float weight;

        public abstract void UpdateConstraint();

        public bool isValid
        {
            get
            {
                return transform != null;
            }
        }
    }

    [System.Serializable]
    public class ConstraintPosition: Constraint
    {
        public Vector3 position;

        public ConstraintPosition() { }

        public ConstraintPosition(Transform transform)
        {
            this.transform = transform;
        }

        public override void UpdateConstraint()
        {
            if (weight <= 0) return;
            if (!isValid) return;

            // Lerp clamps weight to 0..1. Weight 0.5 moves halfway on each call, so repeated calls
            // converge, while weight 1 or more snaps straight to position.
            transform.position = Vector3.Lerp(transform.position, position, weight);
        }
    }

    [System.Serializable]
    public class ConstraintRotation: Constraint
    {
        public Quaternion rotation;

        public ConstraintRotation() { }

        public ConstraintRotation(Transform transform)
        {
            this.transform = transform;
        }

        public override void UpdateConstraint()
        {
            if (weight <= 0) return;
            if (!isValid) return;

            // Slerp clamps weight the same way, so weight 1 sets the stored rotation exactly.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, weight);
        }
    }
}
