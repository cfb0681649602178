using UnityEngine;

/// <summary>
/// Holds a bullet's trail. When the socket is switched on it takes a fresh TrailSimpleStretch
/// from the pool and pins it here; Unpin leaves that trail behind to shrink away and go back to
/// the pool by itself.
/// </summary>
public class TrailSocket : MonoBehaviour
{
    public GameObject TrailPrefab;

    private TrailSimpleStretch trail;

    private void OnEnable()
    {
        // A trail still pinned from before (the socket was switched off without Unpin) is reused.
        if (trail == null)
        {
            GameObject trailObject = PoolerScript.Instance.GetObject(TrailPrefab);
            if (trailObject == null)
            {
                return;
            }
            trailObject.transform.SetParent(transform, false);
            trail = trailObject.GetComponent<TrailSimpleStretch>();
        }
        trail.reStart();
    }

    public void Unpin()
    {
        if (trail != null)
        {
            trail.Unpin();
            trail = null;
        }
        // Switched off so the bullet's next flight pins a new trail when the socket comes back on.
        gameObject.SetActive(false);
    }
}
