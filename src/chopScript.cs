using UnityEngine;

/// <summary>
/// Cuts a ragdoll at a bone: the bone and everything below it come off as a loose piece.
/// </summary>
public static class chopScript
{
    /// <summary>
    /// Breaks the bone's joint and frees it from the skeleton. A bone that belongs to a cuttable
    /// body part is cut through BodyPartMeshCutter instead. fill is the material for the cut face;
    /// the mesh itself is not split here, so no face takes it.
    /// </summary>
    public static void ChopRagDollSUPERHOT(GameObject bone, Material fill)
    {
        BodyPartMeshCutter cutter = bone.GetComponent<BodyPartMeshCutter>();
        if (cutter != null && cutter.Parent != null)
        {
            cutter.RemoveBodyPart(BodyPartMeshCutter.CutMode.Cut);
            return;
        }
        CharacterJoint joint = bone.GetComponent<CharacterJoint>();
        if (joint != null)
        {
            Object.Destroy(joint);
        }
        bone.transform.SetParent(null, true);
        Rigidbody body = bone.GetComponent<Rigidbody>();
        if (body != null)
        {
            body.isKinematic = false;
        }
    }
}
