/*
 * Builds a shared set of scored probe points on the navmesh and answers AI queries about where to
 * move. On Start the probes come from SHNavMesh saved data, or they are scattered at random over
 * the navmesh bounds and kept only where the player or a spawner can reach them. The work is
 * skipped when the same level was already prepared. Each frame, Update re-scores a few random
 * probes by line of sight to the player, occupancy by registered AIs and horizontal distance to
 * the player. The Pick methods filter probes by utility and navmesh paths and return a destination
 * plus the chosen probe, or the start location when nothing fits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One scored point on the navmesh. The probe list holding these is static and outlives scene
/// reloads, so Start resets and re-scores existing probes rather than always rebuilding them.
/// </summary>
[System.Serializable]
public class EnvironmentProbe {

	public bool LineOfSightToPlayer { get; set; }
	public bool ObstacleOnWayToPlayer { get; set; }
	/// <summary>
	/// Start clears this flag on every probe it keeps. LocationPicker skips probes that have it
	/// set.
	/// </summary>
	public bool IsTaken { get; set; }

	private float tacticalUtility;
	/// <summary>
	/// The getter scales the stored raw score by Multiplier, and the setter stores the raw value.
	/// With Multiplier 2, setting 0.5 reads back as 1.0, while setting 0 always reads back as 0.
	/// </summary>
	public float TacticalUtility {

		get {
			return tacticalUtility*Multiplier;	
		}

		set {
			tacticalUtility = value;	
		}
	}

	public Vector3 Position;
	public float Multiplier = 1f;


	public EnvironmentProbe(Vector3 position) {
		this.Position = position;
	}

}


public class AIEnvironment : MonoBehaviour {

    public static AIEnvironment Instance { get; private set; }

    List<BriraroAiController> _ais = new List<BriraroAiController>();

    /// <summary>
    /// Static, so probes persist across level loads. Start compares LastPreparedLevel with the
    /// loaded level to decide whether to rebuild them.
    /// </summary>
    private static List<EnvironmentProbe> _environmentProbes = new List<EnvironmentProbe>();
    List<BriraroAiCampingPoint> campingPoints = new List<BriraroAiCampingPoint>();

    public static List<EnvironmentProbe> GetEnvironmentProbes () {
        return _environmentProbes;
    }

    public float AIEyeHeight = 1.4f;
    public float AIVisionRange = 50f;
    /// <summary>
    /// This is a whole-scene budget. GetPathCalculationsLimit divides it among the registered AIs.
    /// </summary>
    public int MaximumPathCalculationsPerFrame = 40;
    /// <summary>
    /// Scales the number of random samples in Start: with bounds extents of magnitude 40 and
    /// density 1, Start tries 40 positions.
    /// </summary>
    public int ProbeDensity = 1;
    /// <summary>
    /// Update draws this many probes at random each frame, so the same probe can be drawn twice and
    /// another may go unrefreshed for a while.
    /// </summary>
    public int ProbesUpdatedPerFrame = 10;
    public bool encourageHidingBehindLowObstacles = true;
    /// <summary>
    /// Holds the level name whose probes are already built. A Start in a level with the same name
    /// keeps the existing probes.
    /// </summary>
    public static String LastPreparedLevel = string.Empty;

    private int _probeUpdateCursor = 0;
    public GameObject Player;
    public LayerMask LayersAICanSee;
    public bool DrawDebug;


    /// <summary>
    /// Spawner and factory objects collected in Start. IsPositionReachable also accepts positions
    /// reachable from any of them.
    /// </summary>
    private List<GameObject> spawnPoints = new List<GameObject>();


    /// <summary>
    /// The first instance to wake keeps Instance and later ones do not replace it. Every instance
    /// looks up the Player by tag, so a scene needs a Player-tagged object before probes are
    /// scored.
    /// </summary>
    void Awake () {
        if (Instance == null)
        {
            Instance = this;
        }

        Player = GameObject.FindGameObjectWithTag("Player");
        BriraroAiAnimator.Init();
    }

    // Use this for initialization
    void Start()
    {
	    // Allow for soft-restarts
        if (_environmentProbes != null)
        {
            // On a soft restart, probes kept from the previous run are released and re-scored
            // against the current player.
            for (int i = 0; i < _environmentProbes.Count; i++)
            {
                _environmentProbes[i].IsTaken = false;
                UpdateProbe(_environmentProbes[i]);
            }
        }


        // A second Start in the same level stops here, skipping generation and the debug drawing.
        if (LastPreparedLevel == Application.loadedLevelName)
        {
            return;
        }

        // Load navmesh if saved data exists
        var savedData = SHNavMesh.LoadData();
        if (savedData != null)
        {
            _environmentProbes = savedData.EnvironmentProbes;
        }
        else
        {
            _environmentProbes = new List<EnvironmentProbe>();
            // The navmesh vertices go into a temporary Mesh only to get their bounding box. The
            // larger horizontal half-extent becomes the SamplePosition search radius, so any
            // sample in the box can snap onto the navmesh.
            var navMesh = NavMesh.CalculateTriangulation();
            var mesh = new Mesh();
            mesh.vertices = navMesh.vertices;
            mesh.RecalculateBounds();
            var meshBounds = mesh.bounds;
            float meshMaxExtent = mesh.bounds.extents.x > mesh.bounds.extents.z ? mesh.bounds.extents.x : mesh.bounds.extents.z;
            var spawnPoints =
                Resources.FindObjectsOfTypeAll<BriraroAiSpawnerPoint>().ToList();
            for (var i = 0; i < spawnPoints.Count; i++)
            {
                var sPoint = spawnPoints[i];
                this.spawnPoints.Add(sPoint.gameObject);
            }

            var factoryList = Resources.FindObjectsOfTypeAll<BriraroAiFactory>().ToList();
            for (var i = 0; i < factoryList.Count; i++)
            {
                var factory = factoryList[i];
                this.spawnPoints.Add(factory.gameObject);
            }

            // Sample count grows with the size of the navmesh box. For example, extents (30, 5,
            // 20) have magnitude about 36.4, which with density 2 gives 73 attempts, since the
            // loop runs while i is below 72.8.
            float iterations = meshBounds.extents.magnitude * ProbeDensity;
            
            for (int i = 0; i < iterations; i++)
            {
                var rPos = new Vector3(UnityEngine.Random.Range(meshBounds.min.x, meshBounds.max.x), UnityEngine.Random.Range(meshBounds.min.y, meshBounds.max.y), UnityEngine.Random.Range(meshBounds.min.z, meshBounds.max.z));
                
                NavMeshHit hit;
                // Area mask 1 limits snapping to the first navmesh area. A failed sample is simply
                // skipped.
                bool samplePosition = NavMesh.SamplePosition(rPos, out hit, meshMaxExtent, 1);
                
                Vector3 playerPos = Player.transform.position;
                // The player position is lowered by 1.6 units before the path query. A sample is
                // kept only if this point or some spawner reaches it.
                playerPos.y -= 1.6f;
                
                if (samplePosition && IsPositionReachable(playerPos, hit.position))
                {
                    // Any earlier probe within 1.5 units is dropped before the new one is added.
                    // The newest sample wins, and the kept probes stay at least 1.5 units apart.
                    _environmentProbes.RemoveAll(p => Vector3.Distance(p.Position, hit.position) < 1.5f);
                    _environmentProbes.Add(new EnvironmentProbe(hit.position));
                }
            }
        }

        LastPreparedLevel = Application.loadedLevelName;

        if (DrawDebug)
        {
            for (int i = 0; i < _environmentProbes.Count; i++)
            {
                var probe = _environmentProbes[i];
                Debug.DrawLine(probe.Position, new Vector3(probe.Position.x, probe.Position.y + 2, probe.Position.z), Color.blue, 1f);
            }
        }
    }

    /// <summary>
    /// A position counts as reachable when a navmesh path from playerPosition, or failing that from
    /// a collected spawn point, ends within 0.02 units of it. CalculatePath can succeed with a
    /// partial path, so the last-corner distance is what rejects positions the path stops short of.
    /// The loop stops at the first spawn point that works.
    /// </summary>
    public bool IsPositionReachable(Vector3 playerPosition, Vector3 position) {
        NavMeshPath navPath = new NavMeshPath();
        bool valid = (NavMesh.CalculatePath(playerPosition, position, -1, navPath) && Vector3.Distance(navPath.corners[navPath.corners.Length - 1], position) < 0.02f);
        if (valid)
            return true;
        
        for (int i = 0; i < spawnPoints.Count; i++) {
            var point = spawnPoints[i];
            bool pointCheck = (NavMesh.CalculatePath(point.transform.position, position, -1, navPath) && Vector3.Distance(navPath.corners[navPath.corners.Length - 1], position) < 0.02f);
            valid = valid || pointCheck;
            if (valid)
                break;
        }
        return valid;
    } 

    /// <summary>
    /// Draws each consecutive corner pair for 10 seconds. A path with fewer than two corners draws
    /// nothing.
    /// </summary>
    public void DrawPath(NavMeshPath path, Color col) {
        for (int i = 0; i < path.corners.Length - 1; ++i) {
            Debug.DrawLine (path.corners[i], path.corners[i + 1], col, 10f);
        }
    }

    public void RegisterAI(BriraroAiController ai) {
        _ais.Add(ai);
    }

    public void RemoveAI(BriraroAiController ai) {
        _ais.Remove(ai);
    }

    void Update() {
        if (_environmentProbes.Count == 0) {
            return;
        }

        // Destroyed controllers compare equal to null in Unity, so they are dropped before the
        // enabled check reads them. Disabled controllers are removed too and only count again
        // after another RegisterAI.
        _ais.RemoveAll(ai => ai == null || ai.transform == null);
        _ais.RemoveAll(ai => !ai.enabled);

        for (int i = 0; i < ProbesUpdatedPerFrame; ++i) {
            UpdateProbe(_environmentProbes[UnityEngine.Random.Range(0, _environmentProbes.Count)]);
            _probeUpdateCursor++;
        }
    }

    /// <summary>
    /// Scores one probe in three steps. It sets zero when there is no line of sight from eye height
    /// to the player. It also sets zero when another AI is at or heading to the probe. Otherwise
    /// the score comes from the horizontal distance to the player.
    /// </summary>
    public void UpdateProbe(EnvironmentProbe probe) {
        probe.LineOfSightToPlayer = IsPlayerInSight(probe.Position);

        if (!probe.LineOfSightToPlayer) {
            probe.TacticalUtility = 0;
            return;
        }

        // Too many AIs occupying this place
        bool aiOccupyingThisPosition = false;
        for (int i = 0; i < _ais.Count; ++i) {
            BriraroAiController otherAi = _ais[i];

            if (otherAi.transform == null) {
                continue;
            }

            // An AI within 0.75 units of the probe, or whose NavigationTarget is, blocks the
            // probe. The exception is an AI that already holds this probe as CurrentProbe, so an
            // AI's own spot keeps its score.
            if (Vector3.Distance(otherAi.transform.position, probe.Position) < 0.75f || Vector3.Distance(otherAi.NavigationTarget.position, probe.Position) < 0.75f) {
                if (otherAi.CurrentProbe != probe) {
                    aiOccupyingThisPosition = true;
                    break;
                }
            }
        }

        if (aiOccupyingThisPosition) {
            probe.TacticalUtility = 0;
            return;
        }

        // Use this section to tweak AI behaviour

        // PLR knows x units from PR
        var probeXZ = new Vector3(probe.Position.x, 0f, probe.Position.z);
        var playerXZ = new Vector3(Player.transform.position.x, 0f, Player.transform.position.z);
        // Peaks at 1 when the probe is 2.5 units from the player horizontally and falls by 1/30
        // per unit either way. At 17.5 units it is 1 - 15/30 = 0.5, and at 32.5 units or more it
        // clamps to 0.
        float distanceFunction = Mathf.Clamp01(1 - Mathf.Abs(2.5f - (probeXZ - playerXZ).magnitude) / 30f);

        // multiplier for distance function
        float distanceFunctionMultiplier = 3f;

        // PLR knows where Z degrees arc is
        float angleBetweenPlayerForwardVectorAndProbeVector = Quaternion.FromToRotation (Player.transform.forward, (probe.Position - Player.transform.position).normalized).eulerAngles.y;

        if (angleBetweenPlayerForwardVectorAndProbeVector > 180) {
            angleBetweenPlayerForwardVectorAndProbeVector -= 360;   
        }

        if (angleBetweenPlayerForwardVectorAndProbeVector < -180) {
            angleBetweenPlayerForwardVectorAndProbeVector += 360;
        }

        // normalize it
        var angleFunction = Mathf.Abs(angleBetweenPlayerForwardVectorAndProbeVector) / 180f;


        // multiplier for angle function
        float angleFunctionMultiplier = 0;


		// PLR knows there are obstacles sticking up higher than its height
        float obstacleFunction = Mathf.Clamp(probe.Position.y + 1.6f - Player.transform.position.y, -0.5f, 1f);

        float obstacleFunctionMultiplier = 0;

        // weighted mean
        probe.TacticalUtility = ((distanceFunction * distanceFunctionMultiplier) + (angleFunction * angleFunctionMultiplier))/(distanceFunctionMultiplier + angleFunctionMultiplier) + (obstacleFunction * obstacleFunctionMultiplier);
    }

    public void CleanupAI() {
        _ais.Clear();
    }

    /// <summary>
    /// Traces along the navmesh surface toward the player using area mask 1. It returns true when a
    /// navmesh edge cuts the line.
    /// </summary>
    public bool IsObstacleOnLineToPlayer(Vector3 location) {
        NavMeshHit hit;
        return NavMesh.Raycast(location, Player.transform.position, out hit, 1);
    }

    /// <summary>
    /// Casts from AIEyeHeight above the location toward the player, up to AIVisionRange, against
    /// LayersAICanSee. Sight counts only when the first hit is the player's own collider or a
    /// direct child's collider. Anything nearer in those layers blocks sight, and a player out of
    /// range is never seen.
    /// </summary>
    public bool IsPlayerInSight(Vector3 location)
    {
        var eyePosition = location + new Vector3(0, AIEyeHeight, 0);
        var vectorPlayerToProbe = (Player.transform.position - eyePosition).normalized;

        RaycastHit hit;
        bool playerVisible = Physics.Raycast(eyePosition, vectorPlayerToProbe, out hit, AIVisionRange, LayersAICanSee);
        if (playerVisible)
        {
            if(hit.collider.transform == Player.transform || hit.collider.transform.parent == Player.transform)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false when there is no main camera or the point projects outside the screen
    /// rectangle. Otherwise it reuses IsPlayerInSight, which raises the point by AIEyeHeight before
    /// casting.
    /// </summary>
    public bool IsSeenByPlayer(Vector3 location) {
        if (Camera.main == null) {
            return false;
        } else {
            var screenPoint = Camera.main.WorldToScreenPoint(location);
            if (screenPoint.x < 0 || screenPoint.y < 0 || screenPoint.x > Screen.width || screenPoint.y > Screen.height) {
                return false;
            }
            
			return IsPlayerInSight(location);
        }
    }

    /// <summary>
    /// Returns the probe nearest to startLocation that has positive utility, lies farther than
    /// minimumDistance from targetPosition and has a computable navmesh path from startLocation. It
    /// also sets probe to that probe. Nearness is straight-line distance, not path length, and
    /// partial paths also pass.
    /// </summary>
    public Vector3 PickNearestGoodLocation(Vector3 startLocation, ref EnvironmentProbe probe, float minimumDistance, Vector3 targetPosition) {
        NavMeshPath path = new NavMeshPath();
        
        var pathFreeProbes = new List<EnvironmentProbe>();
        for (var index = 0; index < _environmentProbes.Count; index++)
        {
            var environmentProbe = _environmentProbes[index];
            if (environmentProbe.TacticalUtility > 0 &&
                Vector3.Distance(targetPosition, environmentProbe.Position) > minimumDistance)
            {
                if (NavMesh.CalculatePath(startLocation, environmentProbe.Position, -1, path))
                {
                    pathFreeProbes.Add(environmentProbe);
                }
            }
        }
        // When no probe qualifies, the agent stays put and its probe is cleared, as in PickGoodLocation.
        if (pathFreeProbes.Count == 0) {
            probe = null;
            return startLocation;
        }
        // Sorted nearest first.
        pathFreeProbes.Sort((environmentProbe, probe1) => Vector3.Distance(environmentProbe.Position, startLocation).CompareTo(Vector3.Distance(probe1.Position, startLocation)));
        probe = pathFreeProbes[0];
        return probe.Position;
    }

    /// <summary>
    /// Picks the nearest path-reachable probe whose utility clears a bar. The bar starts at 0.9 and
    /// is relaxed if nothing qualifies.
    /// </summary>
    public Vector3 PickGoodLocation(Vector3 startLocation, ref EnvironmentProbe probe, bool forceChange = false) {
        NavMeshPath path = new NavMeshPath();

        float minimumGoodLocationUtility = 0.9f;

        // Prevent tactical utility of current location from influencing PickGoodLocation
        if (probe != null && forceChange) {
            probe.TacticalUtility = 0;
        }

        // Filter only nearby probes
        var pathFreeProbes = new List<EnvironmentProbe>();
        for (var index = 0; index < _environmentProbes.Count; index++)
        {
            var environmentProbe = _environmentProbes[index];
            if (environmentProbe.TacticalUtility > 0)
            {
                if (NavMesh.CalculatePath(startLocation, environmentProbe.Position, -1, path))
                {
                    pathFreeProbes.Add(environmentProbe);
                }
            }
        }
        pathFreeProbes.Sort((environmentProbe, probe1) => Vector3.Distance(environmentProbe.Position, startLocation).CompareTo(Vector3.Distance(probe1.Position, startLocation)));

        // Up to ten rounds lower the bar by 20% each: 0.9, 0.72, 0.576, down to about 0.12 in the
        // tenth. Each round takes the nearest probe that meets the bar and re-scores it.
        for (int i = 0; i < 10; ++i) {
            EnvironmentProbe closestProbe = null;
            for (int j = 0; j < pathFreeProbes.Count; ++j) {
                var currentProbe = pathFreeProbes[j];

                // Only choose probe if it satisfies following conditions
                if (currentProbe.TacticalUtility >= minimumGoodLocationUtility)
                {
                    closestProbe = currentProbe;
                    break;
                }
            }

            if (closestProbe != null) {
                // The stored score may be stale because Update refreshes only a few probes per
                // frame. If re-scoring lowers it below the bar, the next round checks it again
                // against the lower bar.
                UpdateProbe(closestProbe);

                if (closestProbe.TacticalUtility >= minimumGoodLocationUtility) {
                    probe = closestProbe;
                    return closestProbe.Position;
                }
            }

            minimumGoodLocationUtility *= 0.8f;
        }

        probe = null;
        return startLocation;
    }

    /// <summary>
    /// Gathers probes with positive utility and a complete navmesh path from startLocation, then
    /// picks one at random. With one candidate or none it returns startLocation and a null probe.
    /// </summary>
    public Vector3 PickRandomLocation(Vector3 startLocation, out EnvironmentProbe probe) {
        NavMeshPath path = new NavMeshPath();

        // Filter only nearby probes
        var pathFreeProbes = new List<EnvironmentProbe>();
        for (var index = 0; index < _environmentProbes.Count; index++)
        {
            var environmentProbe = _environmentProbes[index];

            // Unlike the nearest and good pickers, this one requires PathComplete, so partial
            // paths do not qualify.
            NavMesh.CalculatePath(startLocation, environmentProbe.Position, -1, path);
            if (path.status == NavMeshPathStatus.PathComplete && environmentProbe.TacticalUtility > 0)
            {
                pathFreeProbes.Add(environmentProbe);
            }
        }

        if (pathFreeProbes.Count() > 1)
        {
            probe = pathFreeProbes.ElementAt(UnityEngine.Random.Range(0, pathFreeProbes.Count() - 1));
            return probe.Position;
        }
        else {
            probe = null;
            return startLocation;
        }
    }

    /// <summary>
    /// Finds the lowest utility among probes with complete paths, starting from 1, and keeps probes
    /// within tacticalUtilityThreshold of it. Of those it keeps the ones within distanceThreshold
    /// of the farthest and picks one at random. For example, with a worst score of 0, threshold 0.1
    /// and farthest distance 20, probes scoring below 0.1 and lying beyond 17 units remain.
    /// </summary>
    public Vector3 PickWorstLocation(Vector3 startLocation, out EnvironmentProbe probe, float tacticalUtilityThreshold = 0.1f, float distanceThreshold = 3f) {
        float worstTacticalUtility = 1;
        float farthestDistance = 0;

        NavMeshPath path = new NavMeshPath();

        var pathFreeProbes = new List<EnvironmentProbe>();
        var eligibleProbes = new List<EnvironmentProbe>();

        probe = null;

        // Filter path-free probes; simplify searching for worst spots
        for (var index = 0; index < _environmentProbes.Count; index++)
        {
            var environmentProbe = _environmentProbes[index];
            if (NavMesh.CalculatePath(startLocation, environmentProbe.Position, -1, path) && path.status == NavMeshPathStatus.PathComplete)
            {
                pathFreeProbes.Add(environmentProbe);

                if (environmentProbe.TacticalUtility < worstTacticalUtility)
                {
                    worstTacticalUtility = environmentProbe.TacticalUtility;
                }
            }
        }

        if (pathFreeProbes.Count > 0)
        {
            // Filter worst spots probes within threshold
            for (int i = 0; i < pathFreeProbes.Count; i++)
            {
                var environmentProbe = pathFreeProbes[i];

                if (environmentProbe.TacticalUtility < worstTacticalUtility + tacticalUtilityThreshold)
                {
                    eligibleProbes.Add(environmentProbe);

                    if (Vector3.Distance(startLocation, environmentProbe.Position) > farthestDistance)
                    {
                        farthestDistance = Vector3.Distance(startLocation, environmentProbe.Position);
                    }
                }
            }
            // The list is emptied so it can hold the second-stage candidates.
            pathFreeProbes.Clear();

            // Filter farthest worst spots within threshold
            if (eligibleProbes.Count > 0)
            {
                for (int i = 0; i < eligibleProbes.Count; i++)
                {
                    var environmentProbe = eligibleProbes[i];

                    if (Vector3.Distance(startLocation, environmentProbe.Position) > farthestDistance - distanceThreshold)
                    {
                        pathFreeProbes.Add(environmentProbe);
                    }
                }

                // Select one of eligible probes after filtering twice
                probe = pathFreeProbes.ElementAt(UnityEngine.Random.Range(0, pathFreeProbes.Count() - 1));
            }
        }
        
        if (probe != null)
        {           
            return probe.Position;
        }
        else
        {
            return startLocation;
        }
    }

    public void RegisterCampingPoint(BriraroAiCampingPoint p)
    {
        campingPoints.Add(p);
    }

    public void UnregisterCampingPoint(BriraroAiCampingPoint p)
    {
        campingPoints.Remove(p);
    }

    /// <summary>
    /// Returns the unchecked camping point with the shortest complete navmesh path, measured by
    /// BriraroAiController.GetPathLenght, and sets distance to that length. When no point qualifies
    /// it returns null and distance stays -1.
    /// </summary>
    public BriraroAiCampingPoint GetClosestCampingPoint(Vector3 startLocation, out float distance) {
        BriraroAiCampingPoint closest = null;
        distance = -1;

        NavMeshPath path = new NavMeshPath();

        for (int i = 0; i < campingPoints.Count; ++i) {
            BriraroAiCampingPoint currentPoint = campingPoints[i];
            if (!currentPoint.Checked && NavMesh.CalculatePath(startLocation, currentPoint.transform.position, -1, path) && path.status == NavMeshPathStatus.PathComplete) {
                float pathLenght = 0;

                pathLenght = BriraroAiController.GetPathLenght(path);

                if (distance == -1 || pathLenght < distance) {
                    closest = currentPoint;
                    distance = pathLenght;
                }
            }
        }

        return closest;
    }

    /// <summary>
    /// Splits the per-frame path budget among registered AIs using integer division, so 40 shared
    /// by 3 AIs gives 13 each.
    /// </summary>
    public int GetPathCalculationsLimit() {
        return MaximumPathCalculationsPerFrame / _ais.Count;
    }
}
