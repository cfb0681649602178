/*
 * Holds one deferred shatter request, either a Shatterable to break without force or a BreakGlass
 * with an explosion center, which ShatterableScheduler runs later.
 */
using UnityEngine;

public class ShatterOrder : MonoBehaviour
{
	private void Start()
	{
	}

	public ShatterOrder ShatterNoForce(Shatterable s)
	{
		this.shatteredObject = s;
		return this;
	}

	public ShatterOrder ShatterGlass(BreakGlass g, Vector3 center)
	{
		this.glass = g;
		this.center = center;
		return this;
	}

	public bool IsEqual(ShatterOrder o)
	{
		// Two orders match when they share the same non-null glass or the same non-null
		// Shatterable; center is ignored.
		return (this.glass != null && this.glass == o.glass) || (this.shatteredObject != null && this.shatteredObject == o.shatteredObject);
	}

	public void Execute()
	{
		// A Shatterable takes priority, so if both are set the glass is not broken.
		if (this.shatteredObject != null)
		{
			this.shatteredObject.ShatterNoForce();
			return;
		}
		if (this.glass != null)
		{
			this.glass.ExplosionBreak(this.center, 1f);
		}
	}

	public Shatterable shatteredObject;

	public BreakGlass glass;

	public Vector3 center;
}
