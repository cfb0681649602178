/*
 * Runs the timed scattering of a broken glass's shard children. An Init call records the impact
 * point, stores the impact vector as scatterNormal and lists every child as an idle shard. After
 * breakDuration, each Update pushes the idle shards near the impact (radial) or near the impact
 * plane (planar) and removes them from the list. Once zeroGravityTime has passed, the remaining
 * idle shards get a weaker finishing impulse, every child Rigidbody gets gravity, and the
 * component destroys itself. Update only runs while the hierarchy is active.
 */
using UnityEngine;

using System.Collections.Generic;


/// <summary>
/// add this behaviour to a gameobject that has children that are intended to scatter.
/// the time factor is used to destroythis behaviour after all its children have been scattered.
/// </summary>
public class BreakGlassAfter : MonoBehaviour {

	// shards that have not been scattered yet
	private List<Transform> idleShards;
	public GlassScatterType scatterType;

    public GlassShatterEventReceiver[] shatterEventReceiverList;
	private float breakTime;

	/// <summary>
	/// Times in seconds counted from breakTime; the Init methods and SetImmediate overwrite them.
	/// </summary>
	private float breakDuration = 0.05f;
	private float finishingPhaseDelay = 0.25f;
	private float zeroGravityTime = 0.3f;

	public bool addShatteringForce;

    public bool shatterEdges;

	[System.NonSerialized]
	public Vector3 scatterPoint;

	[System.NonSerialized]
	public Vector3 scatterNormal;

	[System.NonSerialized]
	public Vector3 scatterDirection;

	[System.NonSerialized]
	public Vector3 scatterForward;



	// Update is called once per frame
	void Update () {
		// When an Init call runs Update directly, in the same frame, it sees zero elapsed time, so
		// that call neither scatters nor finishes anything.
		if(addShatteringForce) {
				if(Time.time - breakTime > breakDuration) {
					
					if(scatterType == GlassScatterType.Radial) {
						FinishEdges();
						RadiusBasedScatter();
					} else if(scatterType == GlassScatterType.Planar) {
						FinishEdges();
						PlaneBasedScatter();
					}
				}
		} else {
			if(idleShards!=null && idleShards.Count > 0) {
				FinishAllShards(scatterPoint);
			}
		}
		
		// With breakTime 10.0 and zeroGravityTime 0.3, the phase ends on the first Update after
		// 10.3 s; without any Init call breakTime stays 0, so the phase ends once Time.time passes
		// zeroGravityTime.
		if(Time.time - breakTime > zeroGravityTime) {
			if(idleShards!=null && idleShards.Count > 0) {

				FinishAllShards(scatterPoint);
				
			}
			foreach (Transform t in transform)
            {
                if (t.gameObject.GetComponent<Rigidbody>() != null)
                {
                    t.gameObject.GetComponent<Rigidbody>().useGravity = true;
                }
			}
			Destroy(this);
		}
	}
	
	void InitScattering(Vector3 point, Vector3 velocity){
		breakTime = Time.time;
		addShatteringForce = true;
		scatterPoint = point;
		// The impact vector is stored without normalizing, so its length scales the radial
		// impulses.
		scatterNormal = velocity;
		idleShards = new List<Transform>();
		breakDuration = 0.0f;
		
		for (int i = 0; i < transform.childCount; i++) {
			// The idle list is a snapshot of the children at this moment.
			idleShards.Add(transform.GetChild(i));
		}
	}

    public void InitRadialScattering(Vector3 point, Vector3 velocity)
    {
        InitScattering(point, velocity);
        scatterType = GlassScatterType.Radial;
        Update();
    }
	
	
	public void InitPlanarScattering(Vector3 point, Vector3 normal, Vector3 direction, Vector3 forward) {
		InitScattering(point, normal);
		scatterType = GlassScatterType.Planar;
		scatterDirection = direction;
		scatterForward = forward;
		zeroGravityTime = 0.2f;
        breakDuration = 0.001f;
		breakDuration = 0.0f;
		Update();
	}
	
	public void SetImmediate(){
		breakDuration = 0.0f;
		finishingPhaseDelay = 0.0f;
		zeroGravityTime = 0.0f;
	}
	
	int GetNearestTransformIndex(Vector3 origin) {
		// Returns -1 for an empty list; the large starting value lets any real distance win.
		float minDistance = 2000000000.0f;
		int nearestInd = -1;
		
		for(int i = 0; i < idleShards.Count; i++) {
			float dist = (origin-idleShards[i].position).magnitude;
			
			if(dist < minDistance)
			{
				minDistance = dist;
				nearestInd = i;
			}
		}
		
		return nearestInd;
	}
	
	void FinishAllShards(Vector3 pointOfContact){
        // Radial and Planar finish in their own way and clear the list, so the generic random
        // impulse below only applies to other scatter types.
        if (scatterType == GlassScatterType.Radial)
        {
            RadiusBasedScatterFinish();
            idleShards.Clear();
        }else if(scatterType == GlassScatterType.Planar) {
			PlaneBasedScatterFinish();
			idleShards.Clear();
		}
		for (int i = 0; i < idleShards.Count; i++)
		{	
			Transform t = idleShards[i];
			if (t == null)
			{
				continue;
			}

			if (t.GetComponent<Rigidbody>() == null || t.GetComponent<Rigidbody>().isKinematic == true)
			{
				continue;
			}
			Vector3 toMiddle = pointOfContact - t.transform.position;
			
			float forceMultiplier = 0.00025f;
			Vector3 randForce = new Vector3(Random.Range(-forceMultiplier, forceMultiplier), Random.Range(-forceMultiplier, forceMultiplier), Random.Range(-forceMultiplier, forceMultiplier));
			
			// The impulse point moves toward the contact point by the cosine of the distance: 1
			// unit away it lands about 54 percent of the way there, and 1.57 units away it lands
			// on the shard itself.
			Vector3 positionToLookAt = t.transform.position + toMiddle * Mathf.Cos(toMiddle.magnitude);
			
			t.GetComponent<Rigidbody>().AddForceAtPosition(randForce, positionToLookAt, ForceMode.Impulse);
		}
		
		idleShards.Clear();
	}

    public void FinishEdges()
    {
		// With shatterEdges off, idle shards tagged Special become kinematic with about a 30
		// percent chance; this reruns every frame of the scatter phase, so a still-idle Special
		// shard is rerolled each time.
		if(!shatterEdges){
        for (int i = 0; i < idleShards.Count; i++)
        {
            Transform t = idleShards[i];
            if (t == null)
                continue;
            if (t.GetComponent<Rigidbody>() == null)
                continue;
            if(t.gameObject.CompareTag("Special")) { 
                if(UnityEngine.Random.value > 0.7f)
                {
                    t.gameObject.GetComponent<Rigidbody>().isKinematic = true;
                }else
                {
                    t.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                }
            }
        }
		}
    }

	Vector3 GetNearestPointOnAPlane(Plane plane, Vector3 point) {
		float distanceFromPlaneToPoint = plane.GetDistanceToPoint(point);
		
		Vector3 nearestPointOnThePlane = point - plane.normal*distanceFromPlaneToPoint;
		
		return nearestPointOnThePlane;
	}

	void PlaneBasedScatter() {
		Plane p = new Plane(scatterNormal, scatterPoint);
		for(int i = 0; i < idleShards.Count; i++) {
			Transform t = idleShards[i];
			
			if(t == null || t.GetComponent<Rigidbody>() == null)
				continue;
			Vector3 middlePos = GetNearestPointOnAPlane(p, t.transform.position);
			
			Vector3 vectorToMiddle = middlePos-t.transform.position;
			float middleVectorToSign = p.GetSide(t.position) ? 1 : -1;
			middleVectorToSign = 1;
			// Only shards within 0.5 of the plane are pushed, and harder the nearer they are: at
			// distance 0.25 the forward impulse is 0.0002325 × 0.25 × 30 ≈ 0.0017 per unit of
			// scatterForward, applied sin(π/4) × 1.3 ≈ 0.92 of the way toward the plane.
			if(vectorToMiddle.magnitude < 0.5f) {
				Vector3 forceVector = scatterForward * 0.0002325f * (0.5f-vectorToMiddle.magnitude) * 30;
				forceVector += scatterNormal * 0.0002325f * (0.5f-vectorToMiddle.magnitude) * middleVectorToSign * 10;
				Vector3 forceAt =  t.GetComponent<Rigidbody>().position + vectorToMiddle * Mathf.Abs(Mathf.Sin(vectorToMiddle.magnitude/0.5f*Mathf.PI/2.0f))*middleVectorToSign*1.3f;
				t.GetComponent<Rigidbody>().AddForceAtPosition(forceVector, forceAt, ForceMode.Impulse);
				// Removing at i and stepping i back keeps the next shard from being skipped.
				idleShards.RemoveAt(i);
				i--;	
			}
			
		}
	}
	
	void RadiusBasedScatter() {
		float planeMultiplier = 0.00031f;
		
		for(int i = 0; i < idleShards.Count; i++) {
			Transform t = idleShards[i];
			
			if(t == null || t.GetComponent<Rigidbody>() == null)
				continue;
			
			Vector3 normToPoint = scatterPoint - t.transform.position;
			// Shards within 0.8 of the impact are pushed along the impact vector, scaled by (0.8 −
			// d), plus an outward push of 20 percent of that size times the offset; with
			// |velocity| 8 and d 0.4 the main impulse is 8 × 0.00031 × 0.4 ≈ 0.001.
			if(normToPoint.magnitude<0.8f) {
				Vector3 forceVector = scatterNormal*planeMultiplier*(0.8f-normToPoint.magnitude);
				forceVector += normToPoint*-1*forceVector.magnitude*0.2f;
                Vector3 forceAt = t.GetComponent<Rigidbody>().position + normToPoint*Mathf.Abs(Mathf.Sin(normToPoint.magnitude/0.8f*Mathf.PI/2.0f))*1.3f;
                t.GetComponent<Rigidbody>().AddForceAtPosition(forceVector, forceAt, ForceMode.Impulse);
                idleShards.RemoveAt(i);
				i--;
                // Each released shard gets a child sound object and a PlaySoundOnCollision with a
                // velocity threshold of 3.0.
                GameObject soundPlayerObject = Instantiate(AudioManager.AudioClipsGameObjects["Sounds/glass_bziu"], Vector3.zero, Quaternion.identity) as GameObject;
                soundPlayerObject.transform.parent = t;
                soundPlayerObject.transform.localPosition = Vector3.zero;
                PlaySoundOnCollision soundComponet = t.gameObject.AddComponent<PlaySoundOnCollision>();
                soundComponet.minimumVelocity = 3.0f;
                soundComponet.hitSound = AudioManager.AudioClipsGameObjects["Sounds/glass_piece"];
            }
		}
	}
	
	void RadiusBasedScatterFinish() {
        float planeMultiplier = 0.0001f;
        float rotationMultiplier = 0.0023f;
        
        for (int i = 0; i < idleShards.Count; i++)
        {
            Transform t = idleShards[i];
            
            if (t == null || t.GetComponent<Rigidbody>() == null)
                continue;
            
            Vector3 normToPoint = scatterPoint - t.transform.position;
            // Strength falls with distance and is clamped to between 0.2 and 1.5 times: |velocity|
            // 8 at distance 1 gives 8 × 0.0001 × 0.5 = 0.0004, and at distance 2 the floor gives
            // 0.00016.
            float forceLength = scatterNormal.magnitude * planeMultiplier * Mathf.Clamp(1.5f - normToPoint.magnitude, 0.2f, 1.5f);
            Vector3 forceDir = scatterNormal.normalized + normToPoint * -1 * Mathf.Clamp(normToPoint.magnitude / 1.5f, 0f, 1f) * 0.3f + Vector3.up * 0.2f;
            Vector3 forcePosition = Vector3.zero;
            // Shards nearer than 1.5 are hit slightly off-centre toward the impact, which also
            // gives them torque.
            if (normToPoint.magnitude < 1.5f)
            {
                forcePosition = t.position + normToPoint * 0.1f;
            }else
            {
                forcePosition = t.position;
            }

            Vector3 finalForce = forceLength * forceDir;
            finalForce += UnityEngine.Random.insideUnitSphere * rotationMultiplier;
            // Draws each impulse, scaled by 100, and its lever arm in the Scene view for several
            // seconds.
            Debug.DrawRay(forcePosition, finalForce * 100, Color.magenta, 5f);
            Debug.DrawLine(t.position, forcePosition, Color.red, 6f);
            t.GetComponent<Rigidbody>().AddForceAtPosition(finalForce, forcePosition, ForceMode.Impulse);
            t.GetComponent<Rigidbody>().AddTorque(UnityEngine.Random.insideUnitSphere * rotationMultiplier / 5, ForceMode.Impulse);

            idleShards.RemoveAt(i);
            i--;

        }
	}
	
	void PlaneBasedScatterFinish() {
		float forceMultiplier = 0.0002325f;
		// The finishing strength is 2.2 percent of the live scatter value, about 5.1e-6.
		forceMultiplier *= 0.022f;
		
		Plane p = new Plane(scatterNormal, scatterPoint);
		for(int i = 0; i < idleShards.Count; i++) {
			Transform t = idleShards[i];
			
			if(t == null)
			{
				continue;
			}
			
			Vector3 middlePos = GetNearestPointOnAPlane(p, t.transform.position);
			
			Vector3 vectorToMiddle = middlePos-t.transform.position;
			float middleVectorToSign = p.GetSide(t.position) ? 1 : -1;
			middleVectorToSign = 1;
			// Only shards farther than 0.5 from the plane get this impulse; nearer ones and those
			// without a Rigidbody stay in the list until FinishAllShards clears it.
			if(vectorToMiddle.magnitude > 0.5f) {
				
				float length = vectorToMiddle.magnitude-0.5f;
				
				if(length.Equals(0.0f)) {
					length = 0.001f;
				}
                
				// Pushes against scatterForward, hardest just past the 0.5 band: distance 0.6
				// gives 1/0.1 = 10 (the cap) and distance 1.5 gives 1; the normal term turns
				// negative beyond 0.5, which pushes along −scatterNormal.
				Vector3 forceVector = scatterForward * forceMultiplier * Mathf.Clamp(1.0f/length, 0.0f, 10)* -1 * 30;
				forceVector += scatterNormal * forceMultiplier * (0.5f-vectorToMiddle.magnitude) * 1 * 10;
				
				if(t.GetComponent<Rigidbody>() != null) {
					Vector3 forceAt =  t.GetComponent<Rigidbody>().position + vectorToMiddle * Mathf.Abs(Mathf.Sin(vectorToMiddle.magnitude/0.5f*Mathf.PI/2.0f))*middleVectorToSign*1*1.3f;
					
					t.GetComponent<Rigidbody>().AddForceAtPosition(forceVector, forceAt, ForceMode.Impulse);
					idleShards.RemoveAt(i);
					i--;
				}
			}
		}
	}
}
