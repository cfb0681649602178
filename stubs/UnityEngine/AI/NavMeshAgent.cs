// Stand-in for the Unity engine: a navmesh agent that keeps its destination, straight path and settings; it does not walk by itself.
namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool updateRotation { get; set; } = true;
        public Vector3 velocity { get; set; }
        public Vector3 desiredVelocity { get; private set; }
        public bool isStopped { get; private set; }
        public bool pathPending { get; private set; }
        public bool isOnOffMeshLink { get; private set; }
        public OffMeshLinkData currentOffMeshLinkData { get; private set; }
        public NavMeshPath path { get; private set; } = new NavMeshPath();
        public Vector3 destination { get; private set; }

        public bool isOnNavMesh
        {
            // An enabled agent always counts as on the navmesh here, where Unity needs it placed
            // on one.
            get { return enabled; }
        }

        public bool hasPath
        {
            get { return path.status == NavMeshPathStatus.PathComplete; }
        }

        public float remainingDistance
        {
            // A straight-line distance here, where Unity measures along the path's corners.
            get { return hasPath ? Vector3.Distance(transform.position, destination) : 0f; }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            isStopped = false;
            // The path is ready at once, so pathPending never becomes true.
            return NavMesh.CalculatePath(transform.position, target, NavMesh.AllAreas, path);
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            return NavMesh.CalculatePath(transform.position, targetPosition, NavMesh.AllAreas, path);
        }

        // Follows the straight path from the agent's position toward its destination.
        public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit)
        {
            Vector3 toGo = hasPath ? destination - transform.position : Vector3.zero;
            float distance = Mathf.Min(maxDistance, toGo.magnitude);
            hit = new NavMeshHit();
            hit.position = transform.position + toGo.normalized * distance;
            hit.distance = distance;
            hit.hit = distance < maxDistance;
            return hit.hit;
        }

        public void Stop()
        {
            isStopped = true;
        }

        public void Resume()
        {
            isStopped = false;
        }
    }

    public class NavMeshObstacle : Behaviour
    {
    }

    public class OffMeshLink : Behaviour
    {
    }

    public struct OffMeshLinkData
    {
        public OffMeshLink offMeshLink { get; set; }
    }
}
