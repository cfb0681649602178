/*
 * Static quaternion and direction helpers: swinging about a fixed axis, relative rotations, and
 * snapping a vector to its nearest signed world axis.
 */
using UnityEngine;

namespace RootMotion
{
    public static class QuaTools
    {
        /// <summary>
        /// Takes the angle of the shortest rotation between the directions, flips its sign when
        /// that rotation's own axis points against the given axis, and reapplies it around the
        /// given axis; e.g. right to forward about up gives an angle of -90 about up.
        /// </summary>
        public static Quaternion FromToAroundAxis(Vector3 fromDirection, Vector3 toDirection, Vector3 axis)
        {
            Quaternion fromTo = Quaternion.FromToRotation(fromDirection, toDirection);

            float angle = 0f;
            Vector3 freeAxis = Vector3.zero;
            fromTo.ToAngleAxis(out angle, out freeAxis);

            float dot = Vector3.Dot(freeAxis, axis);
            if (dot < 0f)
            {
                angle = -angle;
            }

            return Quaternion.AngleAxis(angle, axis);
        }

        /// <summary>
        /// Computes Inverse(Inverse(space) * rotation), which equals Inverse(rotation) * space.
        /// </summary>
        public static Quaternion RotationToLocalSpace(Quaternion space, Quaternion rotation)
        {
            return Quaternion.Inverse(Quaternion.Inverse(space) * rotation);
        }

        /// <summary>
        /// Returns the rotation that, applied after from, gives to; exact equality returns identity
        /// directly.
        /// </summary>
        public static Quaternion FromToRotation(Quaternion from, Quaternion to)
        {
            if (to == from)
            {
                return Quaternion.identity;
            }
            return to * Quaternion.Inverse(from);
        }

        /// <summary>
        /// Tests right, up and forward in that order, and a later axis replaces the current one
        /// only on a strictly larger absolute dot, so ties go to the earlier axis; e.g. (0.5, -0.8,
        /// 0.2) gives down, and a zero vector gives right.
        /// </summary>
        public static Vector3 GetAxis(Vector3 v)
        {
            Vector3 closest = Vector3.right;
            bool negative = false;

            float x = Vector3.Dot(v, Vector3.right);
            float maxAbsDot = Mathf.Abs(x);
            if (x < 0f)
            {
                negative = true;
            }

            float y = Vector3.Dot(v, Vector3.up);
            float absDot = Mathf.Abs(y);
            if (absDot > maxAbsDot)
            {
                maxAbsDot = absDot;
                closest = Vector3.up;
                negative = y < 0f;
            }

            float z = Vector3.Dot(v, Vector3.forward);
            absDot = Mathf.Abs(z);
            if (absDot > maxAbsDot)
            {
                closest = Vector3.forward;
                negative = z < 0f;
            }

            if (negative)
            {
                closest = -closest;
            }
            return closest;
        }
    }
}
