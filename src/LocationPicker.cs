/*
 * Spreads a probe search over several calls so that each call does at most the per-AI path budget
 * from AIEnvironment. Each Pick method scans the next slice of the shared probe list and collects
 * eligible probes, choosing only after the last slice. Until then it returns false with the cached
 * start location. A chosen location is then returned on every call until Reset or a switch to the
 * other method, which also zeroes the caller's probe utility.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LocationPicker
{
	AIEnvironment _environment;
	Vector3 _startLocationCache = Vector3.zero;
	/// <summary>
	/// Index of the next probe to scan in the shared list.
	/// </summary>
	int _searchBeginIndex = 0;
	List<EnvironmentProbe> _eligiblePoints = new List<EnvironmentProbe>();
	/// <summary>
	/// Set true after each Reset. The next call captures startLocation, and later calls in the same
	/// search keep using that capture.
	/// </summary>
	bool _overrideStartLocationCache = true;
	Vector3 _location = Vector3.zero;
	bool _locationPicked = false;

	enum PickingMode
	{
		None,
		PickGoodLocation,
		PickNearestGoodLocation,
	}

	PickingMode _mode;


	/// <summary>
	/// Must run after AIEnvironment has woken and set Instance.
	/// </summary>
	public void Init()
	{
		_environment = AIEnvironment.Instance;
		Reset();
	}

	public bool PickGoodLocation(Vector3 startLocation, ref EnvironmentProbe probe, out Vector3 location, bool forceChange = false)
	{
		bool retVal = false;
		if(_mode != PickingMode.PickGoodLocation)
			forceChange = true;
		if(forceChange)
		{
			if (probe != null) {
				// Zeroing the old probe keeps it from being picked again until UpdateProbe
				// re-scores it.
				probe.TacticalUtility = 0;
			}
			Reset();
			_mode = PickingMode.PickGoodLocation;
		}

		if (_overrideStartLocationCache)
		{
			_location = _startLocationCache = startLocation;
			_overrideStartLocationCache = false;
		}

		if (!_locationPicked)
		{
			float minimumGoodLocationUtility = 0.9f;
			NavMeshPath path = new NavMeshPath();
			int calculationsAllowed = AIEnvironment.Instance.GetPathCalculationsLimit();
			var environmentProbes = AIEnvironment.GetEnvironmentProbes();
			int fromI = _searchBeginIndex;
			// With a limit of 13 and 100 probes, calls scan 0-13, 13-26 and so on. The eighth call
			// covers 91-100 and makes the choice.
			int toI = System.Math.Min(_searchBeginIndex + calculationsAllowed ,environmentProbes.Count);
			for (int j = fromI; j < toI; ++j)
			{
				var currentProbe = environmentProbes[j];
				if (currentProbe.TacticalUtility > 0 && !currentProbe.IsTaken)
				{
					if (NavMesh.CalculatePath(_startLocationCache, currentProbe.Position, -1, path))
					{
						_eligiblePoints.Add(currentProbe);
					}
				}
			}
			_searchBeginIndex = toI;
			if (toI == environmentProbes.Count) {
				// Relaxes the bar as AIEnvironment.PickGoodLocation does, but also skips taken
				// probes. If all ten rounds fail, later calls re-run only this relaxation over the
				// same collected probes until Reset.
				_eligiblePoints.Sort((environmentProbe, probe1) => Vector3.Distance(environmentProbe.Position, _startLocationCache).CompareTo(Vector3.Distance(probe1.Position, _startLocationCache)));

				for (int i = 0; i < 10; ++i) {
					EnvironmentProbe closestProbe = null;
					for (int j = 0; j < _eligiblePoints.Count; ++j)
					{
						var currentProbe = _eligiblePoints[j];
						if (currentProbe.TacticalUtility >= minimumGoodLocationUtility && !currentProbe.IsTaken)
						{
							closestProbe = currentProbe;
							break;
						}
					}
					if (closestProbe != null) {
						_environment.UpdateProbe(closestProbe);
						if (closestProbe.TacticalUtility >= minimumGoodLocationUtility && !closestProbe.IsTaken) {
							probe = closestProbe;
							_location = closestProbe.Position;
							_locationPicked = true;
							retVal = true;
							break;
						}
					}
					minimumGoodLocationUtility *= 0.8f;
				}
			}
		}
		else
		{
			// Once picked, the stored location keeps being returned with true.
			retVal = true;
		}
		location = _location;
		return retVal;
	}

	public bool PickNearestGoodLocation(Vector3 startLocation, ref EnvironmentProbe probe, float minimumDistance, Vector3 targetPosition, out Vector3 location, bool forceChange = false)
	{
		bool retVal = false;
		if(_mode != PickingMode.PickNearestGoodLocation)
			forceChange = true;
		if(forceChange)
		{
			if (probe != null) {
				probe.TacticalUtility = 0;
			}
			Reset();
			_mode = PickingMode.PickNearestGoodLocation;
		}

		if (_overrideStartLocationCache)
		{
			_location = _startLocationCache = startLocation;
			_overrideStartLocationCache = false;
		}

		if (!_locationPicked)
		{
			NavMeshPath path = new NavMeshPath();
			int calculationsAllowed = AIEnvironment.Instance.GetPathCalculationsLimit();
			var environmentProbes = AIEnvironment.GetEnvironmentProbes();
			int fromI = _searchBeginIndex;
			int toI = System.Math.Min(_searchBeginIndex + calculationsAllowed ,environmentProbes.Count);
			for (int j = fromI; j < toI; ++j)
			{
				var environmentProbe = environmentProbes[j];
				if (environmentProbe.TacticalUtility > 0 && !environmentProbe.IsTaken && Vector3.Distance(targetPosition, environmentProbe.Position) > minimumDistance)
				{
					if (NavMesh.CalculatePath(startLocation, environmentProbe.Position, -1, path))
					{
						_eligiblePoints.Add(environmentProbe);
					}
				}
			}
			_searchBeginIndex = toI;
			if (toI == environmentProbes.Count) {
				// Only collected probes are scanned, so the result passes the distance, utility
				// and path filters and is the nearest untaken one.
				if (_eligiblePoints.Count > 0) {
					probe = _eligiblePoints[0];
					// Scans only eligible probes, so the result passes the distance, utility and
					// path filters.
					for (var index = 0; index < _eligiblePoints.Count; index++)
					{
						var environmentProbe = _eligiblePoints[index];
						if (Vector3.Distance(environmentProbe.Position, startLocation) < Vector3.Distance(probe.Position, startLocation) && !environmentProbe.IsTaken)
						{
							probe = environmentProbe;
						}
					}

					_location = probe.Position;
					_locationPicked = true;
					retVal = true;
				} else {
					// Reset also clears the mode, so the next call counts as a switch. That call
					// zeroes the caller's probe and starts a fresh scan from a newly captured
					// start location.
					Reset();
				}
			}
		}
		location = _location;
		return retVal;
	}


	/// <summary>
	/// Clears the collected probes and the cursor, and marks the start location for re-capture. It
	/// leaves the mode at None, which forces the next Pick call to restart.
	/// </summary>
	public void Reset()
	{
		_eligiblePoints.Clear();
		_searchBeginIndex = 0;
		_overrideStartLocationCache = true;
		_mode = PickingMode.None;
		_locationPicked = false;
	}
}
