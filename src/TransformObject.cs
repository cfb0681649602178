/*
 * Each frame rotates the object about whichever local axes are enabled, at rotationSpeed degrees
 * per second. With moveAroundPoint set it also moves along its local X, so together with a Y spin
 * the object travels in a circle.
 */
using UnityEngine;

public class TransformObject : MonoBehaviour
{
	public enum rotationDirections
	{
		Identity = 0,
		Clockwise = 1
	}

	public bool rotationX;

	public bool rotationY;

	public bool rotationZ;

	public float rotationSpeed;

	public rotationDirections rotDirections;

	[Space(10f)]
	public bool moveAroundPoint;

	public float distanceFrompAroundPoint;

    private Quaternion[] rotationOrientations = new Quaternion[6]
    {
        Quaternion.identity,
        Quaternion.Euler(10f, 0f, -90f),
        Quaternion.Euler(0f, 0f, 90f),
        Quaternion.Euler(90f, 0f, 0f),
        Quaternion.Euler(-90f, 0f, 10f),
        Quaternion.Euler(-90f, 0f, -10f)
    };

	private void Start()
	{
		if (rotationX)
		{
			switch (rotDirections)
			{
			case rotationDirections.Clockwise:
				// Negated once, and only when rotationX is set; because all axes share
				// rotationSpeed, the new sign then applies to every enabled axis.
				rotationSpeed = 0f - rotationSpeed;
				break;
			}
		}
	}

	private void Update()
	{
		if (rotationX)
		{
			rotateObjectAroundX();
		}
		if (rotationY)
		{
			rotateObjectAroundyY();
		}
		if (rotationZ)
		{
			rotateObjectAroundyZ();
		}
		if (moveAroundPoint)
		{
			// Used as a speed in units per second, not as a radius.
			base.transform.Translate(distanceFrompAroundPoint * Time.deltaTime, 0f, 0f);
		}
	}

	private void rotateObjectAroundX()
	{
		base.transform.Rotate(rotationSpeed * Time.deltaTime, 0f, 0f);
	}

	private void rotateObjectAroundyY()
	{
		base.transform.Rotate(0f, rotationSpeed * Time.deltaTime, 0f);
	}

	private void rotateObjectAroundyZ()
	{
		base.transform.Rotate(0f, 0f, rotationSpeed * Time.deltaTime);
	}
}
