/*
 * Turns the children of one scene object into nav points and answers static queries for random,
 * nearby or nearest points through the THIS instance set in Start. Start strips each point's
 * renderer, mesh and collider. Each frame one random point is tested for line of sight to the
 * player, so the IsPlayerVisible flags fill in gradually and can be several frames old.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class NavpointInfo
{
    public bool IsPlayerVisible;
    public Transform Navpoint;
}

public class SimpleAINavpoints : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so the static methods only work after this component has started.
    /// </summary>
    public static SimpleAINavpoints THIS;

    GameObject player;

    List<NavpointInfo> navPoints;

    void Start ()
    {
        player = GameObject.FindWithTag("Player");
        THIS = this;
        navPoints = new List<NavpointInfo>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform point = transform.GetChild(i);
            navPoints.Add(new NavpointInfo() { IsPlayerVisible = false, Navpoint = point });

            Destroy(point.gameObject.GetComponent<Renderer>());
            Destroy(point.gameObject.GetComponent<MeshFilter>());
            Destroy(point.gameObject.GetComponent<Collider>());
        }
    }
    public static Transform GetRandomNavPoint()
    {
        return THIS.transform.GetChild(UnityEngine.Random.Range(0, THIS.transform.childCount)).transform;
    }
    /// <summary>
    /// Uses strict less-than on distance; when no point is that close, it returns any random point.
    /// </summary>
    public static Transform GetRandomNavPointInDistance(Vector3 origin, float distance)
    {
        var potentialPoints = new List<Transform>();
        for (int i = 0; i < THIS.transform.childCount; i++)
        {
            Transform point = THIS.transform.GetChild(i);
            if((point.position - origin).magnitude < distance)
            {
                potentialPoints.Add(point);
            }
        }
        if (potentialPoints.Count == 0)
        {
            return GetRandomNavPoint();
        }
        return potentialPoints[UnityEngine.Random.Range(0, potentialPoints.Count)];
    }
    /// <summary>
    /// Returns this object's own position when no child is closer than 1999 units.
    /// </summary>
    public static Vector3 GetNearestNavPoint(Vector3 p)
    {
        float minDist = 1999;
        float dist;
        Transform result = THIS.transform;
        for (int i = 0; i < THIS.transform.childCount; i++)
        {
            Transform t = THIS.transform.GetChild(i);
            dist = (t.position - p).magnitude;
            if (dist < minDist)
            {
                minDist = dist;
                result = t;
            }
        }
        return result.position;
    }

    void Update()
    {
        CheckPlayerVisibility();
    }

    void CheckPlayerVisibility()
    {
        // Only one point is sampled per frame; with 20 nav points, each is refreshed about once
        // every 20 frames on average.
        NavpointInfo info = navPoints[UnityEngine.Random.Range(0, navPoints.Count)];
        RaycastHit hit;
        // Both ends are raised 1.4 units, so the direction is the plain difference of the two.
        Ray ray = new Ray(info.Navpoint.position+new Vector3(0, 1.4f, 0), player.transform.position - info.Navpoint.position);
        // Nothing within 100 units counts as not visible, and only a first hit on a
        // "Player"-tagged collider counts as visible.
        if (!Physics.Raycast(ray, out hit, 100.0f))
        {
            info.IsPlayerVisible = false;
            return;
        }
        if(hit.collider.gameObject.tag == "Player")
        {
            info.IsPlayerVisible = true;
        }
        else
        {
            info.IsPlayerVisible = false;

        }
    }
    public Vector3 GetNavpointWithVisiblePlayer()
    {
        List<NavpointInfo> visibleNavpoints = navPoints.Where(x => x.IsPlayerVisible).ToList();
        // With no visible nav point, any nav point is chosen instead.
        if (visibleNavpoints.Count == 0)
        {
            return GetRandomNavPoint().position;
        }
        NavpointInfo info = visibleNavpoints[UnityEngine.Random.Range(0, visibleNavpoints.Count)];
        return info.Navpoint.position;
    }

}
