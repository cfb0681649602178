/*
 * Builds an endless tunnel from a chain of parts and scrolls it. Start instantiates each
 * TunnelParts entry so that its start point meets the previous part's end point, copies lightmap
 * settings onto the copies, and destroys the original entries. Update moves every part along
 * moveVector and, once the front part has passed the WhitePlane, moves it to the back of the
 * chain.
 */
using UnityEngine;
using System.Collections.Generic;

public class TunnelCreator : MonoBehaviour
{
	public float animateSpeed = 0.0f;
	/// <summary>
	/// When set, movement ignores Time.timeScale, so the tunnel keeps its speed during slow motion.
	/// </summary>
	public bool unscaledTime = false;
	public Vector3 moveVector;

	public List<GameObject> TunnelParts;
	public GameObject WhitePlane;
	private List<TunnelPart> TunnelPartsDetails;

	private float timeElapsed = 0;

	private float proportion;

	private Vector3 centerPosition;
	private float centerDistance;

	private void Start()
	{
		TunnelPartsDetails = new List<TunnelPart>();
		Vector3 nextSpawnPos = transform.position;
		TunnelPart lastTunnel = null;

		//init parts at their positions
		for (int x = 0; x < TunnelParts.Count; x++)
		{
			if (x > 0)
			{
				//get child position for next
				lastTunnel = TunnelPartsDetails[x-1].GetComponent<TunnelPart>();
				// Relies on every earlier entry having a TunnelPart, since index x-1 assumes one
				// detail per part.
				nextSpawnPos = lastTunnel.EndPosition;
			}
			var newTunnel = Instantiate(TunnelParts[x], nextSpawnPos, Quaternion.identity) as GameObject;
			newTunnel.transform.parent = transform;
			
			var newTunnelDetails = newTunnel.GetComponent<TunnelPart>();
			if (newTunnelDetails != null)
			{
				if (lastTunnel != null)
				{
					// Shifts the copy so its StartPoint lands exactly on the previous EndPoint,
					// whatever the offset inside the prefab.
					newTunnel.transform.position -= (newTunnelDetails.StartPosition - lastTunnel.EndPosition);
				}

				//apply light settings
				for (int sub = 0; sub < TunnelParts[x].transform.childCount; sub++)
				{
					TunnelPart oldDetails = TunnelParts[x].GetComponent<TunnelPart>();
					Renderer oldRenderer = oldDetails.TunnelPrefab.transform.GetChild(sub).GetComponent<Renderer>();
					Renderer sourceRenderer = newTunnelDetails.TunnelPrefab.transform.GetChild(sub).GetComponent<Renderer>();
					if (oldRenderer != null && sourceRenderer != null)
					{
						sourceRenderer.lightmapIndex = oldRenderer.lightmapIndex;
						sourceRenderer.lightmapScaleOffset = oldRenderer.lightmapScaleOffset;
						sourceRenderer.shadowCastingMode = oldRenderer.shadowCastingMode;
					}
				}

				TunnelPartsDetails.Add(newTunnelDetails);
			}
		}
		//get rid of editor instances
		for (int x = 0; x < TunnelParts.Count; x++)
		{
			Destroy(TunnelParts[x]);
		}

		centerPosition = (TunnelPartsDetails[0].gameObject.transform.position + TunnelPartsDetails[TunnelPartsDetails.Count - 1].StartPoint.transform.position) / 2;
		centerDistance = Vector3.Distance(centerPosition, TunnelPartsDetails[0].gameObject.transform.position);
	}

	private void Update ()
	{
		if (this.animateSpeed != 0f)
		{
			proportion = unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
			timeElapsed += unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
			proportion = proportion * this.animateSpeed;

			foreach (var part in TunnelPartsDetails)
			{
				part.transform.Translate(moveVector * proportion);
			}
		}

		// Recycling needs at least two parts and triggers when the end of part 0 is farther from
		// the plane than the end of part 1.
		if ((TunnelPartsDetails[0].EndPosition - WhitePlane.transform.position).sqrMagnitude >
			(TunnelPartsDetails[1].EndPosition - WhitePlane.transform.position).sqrMagnitude)
		{
			var lastPart = TunnelPartsDetails[0];
			var lastEnd = TunnelPartsDetails[TunnelPartsDetails.Count-1].GetComponent<TunnelPart>();

			// Take three 10-unit parts spanning z 0 to 30 and moving along -z: the front part
			// moves +30 to span 30 to 40, right behind the last one.
			lastPart.gameObject.transform.position +=
				(-(moveVector.normalized) * 
				Vector3.Distance(lastPart.StartPosition, lastEnd.EndPosition));

			TunnelPartsDetails.Remove(lastPart);
			TunnelPartsDetails.Add(lastPart);
		}
	}
}
