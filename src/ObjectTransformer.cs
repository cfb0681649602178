using UnityEngine;

/// <summary>
/// Moves and turns this object (a door) from its starting local pose to the target pose over
/// Duration game seconds; PlayReversed takes it back.
/// </summary>
public class ObjectTransformer : MonoBehaviour
{
    public Vector3 TargetLocalPosition;

    public Vector3 TargetLocalEulerAngles;

    public float Duration = 1f;

    private Vector3 startPosition;

    private Quaternion startRotation;

    private float progress;

    private float direction;

    private void Awake()
    {
        startPosition = transform.localPosition;
        startRotation = transform.localRotation;
    }

    public void Play()
    {
        direction = 1f;
    }

    public void PlayReversed()
    {
        direction = -1f;
    }

    private void Update()
    {
        if (direction == 0f)
        {
            return;
        }
        progress = Duration > 0f ? Mathf.Clamp01(progress + direction * Time.deltaTime / Duration) : Mathf.Clamp01(direction);
        transform.localPosition = Vector3.Lerp(startPosition, TargetLocalPosition, progress);
        transform.localRotation = Quaternion.Slerp(startRotation, Quaternion.Euler(TargetLocalEulerAngles), progress);
        if (progress <= 0f || progress >= 1f)
        {
            direction = 0f;
        }
    }
}
