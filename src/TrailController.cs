using UnityEngine;

/// <summary>
/// A swing trail taken from the pool. It rides on Parent while one is set; once Parent is
/// cleared it stays where it is and goes back to the pool after FadeTime game seconds.
/// </summary>
public class TrailController : MonoBehaviour
{
    public float FadeTime = 0.5f;

    private Transform parent;

    private float releaseTime = -1f;

    public Transform Parent
    {
        get { return parent; }
        set
        {
            parent = value;
            if (parent != null)
            {
                transform.SetParent(parent, false);
                transform.ResetLocalTransform();
                releaseTime = -1f;
            }
            else
            {
                transform.SetParent(Folders.Trails, true);
                releaseTime = Time.time;
            }
        }
    }

    private void Update()
    {
        if (releaseTime >= 0f && Time.time - releaseTime > FadeTime)
        {
            releaseTime = -1f;
            PoolerScript.Instance.PoolObject(gameObject);
        }
    }
}
