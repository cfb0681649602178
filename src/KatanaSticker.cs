/*
 * Nails a thrown katana into a surface and then makes it wobble. While it is unnailed and faster
 * than magnitude, a ray along the blade segment is tested against the Environment, Smashers, Props
 * and Glass layers. Glass is broken and scattered; any other hit disables physics, sets the pivot
 * at the hit point, alerts nearby AI and plays effects. Each later frame rotates the katana around
 * the pivot, alternating direction while halving the angle and speed per swing, until totalLoops
 * forward swings are done.
 */
using System;
using UnityEngine;

public class KatanaSticker : MonoBehaviour 
{
	public KatanaPickup KatanaPickup;
	public float rotationSpeed = 500.0f;

	public int totalLoops = 5;

	public float magnitude = 2f;
	public Transform RaycastStart;
	public Transform RaycastEnd;
	public GameObject WallImpactParticles;
	public Vector3 ParticlesSpawnPointOffset;

	private Vector3 pivot;
	private Vector3 surfaceNormal;
	private Vector3 surfaceTangent;

	private float angle;
	private float currentAngle;

	private Vector3 axis;

	private bool backwards = false;
	private bool nailed = false;

	private int loops = 0;

	void Update()
	{
		if (!nailed)
		{
			Rigidbody rb = KatanaPickup.GetComponent<Rigidbody>();
			if (rb != null)
			{
				if (rb.velocity.magnitude > magnitude)
				{
					int layerMask = 0;
					layerMask = 0;
					// The & 31 keeps each shift within 0..31. An unknown layer name returns -1,
					// and -1 & 31 = 31, which sets bit 31.
					layerMask |= 1 << (LayerMask.NameToLayer("Environment") & 31);
					layerMask |= 1 << (LayerMask.NameToLayer("Smashers") & 31);
					layerMask |= 1 << (LayerMask.NameToLayer("Props") & 31);
					layerMask |= 1 << (LayerMask.NameToLayer("Glass") & 31);

					RaycastHit raycastHit;
					Vector3 forward = RaycastEnd.position - RaycastStart.position;
					// The ray length equals the distance between the two transforms, so only hits
					// along the blade count.
					if (Physics.Raycast(RaycastStart.position, forward.normalized, out raycastHit, forward.magnitude, layerMask))
					{
						BreakGlass breakGlass = raycastHit.collider.gameObject.GetComponent<BreakGlass>();

						if(breakGlass != null)
						{
							breakGlass.Break();
							breakGlass.InitRadialScattering(raycastHit.point,rb.velocity * -1);
						}
						else
						{
							KatanaPickup.DisablePhysics(true, true);
							KatanaPickup.MakeInstantlyPickable();

							nailed = true;
							pivot = raycastHit.point;

							surfaceNormal = raycastHit.normal;
							// A normal equal to up would make the cross product with up zero, so
							// right is used in that case.
							Vector3 normalTangent = surfaceNormal.Equals(Vector3.up) ? Vector3.right : surfaceNormal;
							surfaceTangent = Vector3.Cross(normalTangent, Vector3.up);

							AudioManager.Instance.PlaySound(AudioManager.AudioClipsGameObjects["Sounds/katana_wall_hit"], pivot);

							Vector3 normal = -surfaceNormal;
							Vector3 v = (pivot - KatanaPickup.transform.position).normalized;
							// This is the angle in degrees between the katana-to-hit direction and
							// the inward normal; 57.29578 is 180/π. For example, directions 60°
							// apart give 60, which becomes 90 after the 1.5 scaling below.
							angle = 57.29578f * (float)Math.Acos(Vector3.Dot(v, normal));
							axis = Vector3.Cross(v, normal);
							
							currentAngle = 0;

							angle *= 1.5f;
							StaticParticles.InstantiateParticles(WallImpactParticles, pivot + ParticlesSpawnPointOffset, Quaternion.FromToRotation(Vector3.up, normal), null);
							BriraroAiManager.CURRENT.AlertInRadius(transform.position, 5f, 0.2f, 5f);

							if (KatanaPickup.BodyPart != null && AchievementManager.Instance != null)
							{
								AchievementManager.Instance.KatanaAchievement.EnemieAttached();
							}
						}
					}
				}
			}
		}
		else if (nailed && totalLoops > loops)
		{
			// With angle 90 and speed 500: swing forward to at least 90, then back 45 at 250, then
			// forward 22.5 at 125, and so on. Only forward swings increase loops, so totalLoops 5
			// stops the wobble after the fifth forward swing.
			float currentStepAngle = 0;
			if (backwards == false)
			{
				if (currentAngle < angle)
				{
					currentStepAngle = rotationSpeed * Time.deltaTime;
					currentAngle += currentStepAngle;

					if (currentAngle >= angle)
					{
						backwards = true;
						angle *= 0.5f;
						rotationSpeed *= 0.5f;
						currentAngle = 0;
						loops++;
					}
				} 
			} 
			else
			{
				if (currentAngle < angle)
				{
					currentStepAngle = rotationSpeed * Time.deltaTime;
					currentAngle += currentStepAngle;
					// Negating the step makes the backward swing turn the opposite way around the
					// same axis.
					currentStepAngle = -currentStepAngle;

					if (currentAngle >= angle)
					{
						backwards = false;
						angle *= 0.5f;
						rotationSpeed *= 0.5f;
						currentAngle = 0;
					}
				}
			}

			KatanaPickup.transform.RotateAround(pivot, axis, currentStepAngle);
		}
	}
}
