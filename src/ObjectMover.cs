using UnityEngine;

/// <summary>
/// Slides this object's local position from one point to another over a time in game seconds.
/// </summary>
public class ObjectMover : MonoBehaviour
{
    private Vector3 from;

    private Vector3 to;

    private float duration;

    private float elapsed;

    private bool moving;

    public void MoveTo(Vector3 from, Vector3 to, float time)
    {
        this.from = from;
        this.to = to;
        duration = time;
        elapsed = 0f;
        moving = true;
        transform.localPosition = from;
    }

    private void Update()
    {
        if (!moving)
        {
            return;
        }
        elapsed += Time.deltaTime;
        float progress = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        transform.localPosition = Vector3.Lerp(from, to, progress);
        if (progress >= 1f)
        {
            moving = false;
        }
    }
}
