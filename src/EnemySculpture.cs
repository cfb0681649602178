/*
 * Holds the settings for building a sculpture from an enemy body, along with static helpers. The
 * helpers split a Unity Matrix4x4 into translation, rotation and scale, or build a pure
 * translation matrix. They take matrices by ref, and none of them writes to the matrix.
 */
using UnityEngine;

[RequireComponent(typeof(SculptureDisappearEffect))]
public class EnemySculpture : MonoBehaviour
{
    public static readonly Quaternion IdentityQuaternion = Quaternion.identity;
    public static readonly Matrix4x4 IdentityMatrix = Matrix4x4.identity;


    [Header("General")]
    public GameObject EnemyBody;
    public string MeshAssetName;
    public bool CreepyLookAtMode;

    
    [Header("UV")]
    public float UVScale = 1f;
    
    [Header("Lightmap UV")]
	public float AngleError = 8f;
	public float AreaError = 15f;
	public float HardAngle = 88f;
	public float PackMargin = 20f;

    public static Vector3 ExtractTranslationFromMatrix(ref Matrix4x4 matrix)
    {
        Vector3 vector3;
        vector3.x = matrix.m03;
        vector3.y = matrix.m13;
        vector3.z = matrix.m23;
        return vector3;
    }

    /// <summary>
    /// Rotation comes from the third column as forward and the second as up; LookRotation works
    /// from their directions, so uniform scale in the matrix does not change the result.
    /// </summary>
    public static Quaternion ExtractRotationFromMatrix(ref Matrix4x4 matrix)
    {
        Vector3 forward;
        forward.x = matrix.m02;
        forward.y = matrix.m12;
        forward.z = matrix.m22;
        Vector3 upwards;
        upwards.x = matrix.m01;
        upwards.y = matrix.m11;
        upwards.z = matrix.m21;
        return Quaternion.LookRotation((Vector3) forward, (Vector3) upwards);
    }

    /// <summary>
    /// Each scale is the length of a whole column, including the bottom row, which is 0 for affine
    /// transforms. The sign of a mirrored axis is lost, so a scale of -1 comes back as 1.
    /// </summary>
    public static Vector3 ExtractScaleFromMatrix(ref Matrix4x4 matrix)
    {
        Vector3 vector3;
        vector3.x = new Vector4(matrix.m00, matrix.m10, matrix.m20, matrix.m30).magnitude;
        vector3.y = new Vector4(matrix.m01, matrix.m11, matrix.m21, matrix.m31).magnitude;
        vector3.z = new Vector4(matrix.m02, matrix.m12, matrix.m22, matrix.m32).magnitude;
        return vector3;
    }

    public static void DecomposeMatrix(ref Matrix4x4 matrix, out Vector3 localPosition, out Quaternion localRotation, out Vector3 localScale)
    {
        localPosition = ExtractTranslationFromMatrix(ref matrix);
        localRotation = ExtractRotationFromMatrix(ref matrix);
        localScale = ExtractScaleFromMatrix(ref matrix);
    }

    public static void SetTransformFromMatrix(Transform transform, ref Matrix4x4 matrix)
    {
        transform.localPosition = ExtractTranslationFromMatrix(ref matrix);
        transform.localRotation = ExtractRotationFromMatrix(ref matrix);
        transform.localScale = ExtractScaleFromMatrix(ref matrix);
    }

    /// <summary>
    /// Copies identity and fills the last column: offset (1,2,3) gives m03=1, m13=2, m23=3, which
    /// ExtractTranslationFromMatrix reads back unchanged.
    /// </summary>
    public static Matrix4x4 TranslationMatrix(Vector3 offset)
    {
        Matrix4x4 identityMatrix = EnemySculpture.IdentityMatrix;
        identityMatrix.m03 = offset.x;
        identityMatrix.m13 = offset.y;
        identityMatrix.m23 = offset.z;
        return identityMatrix;
    }
}
