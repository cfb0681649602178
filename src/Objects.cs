/*
 * moveObject moves its object by an offset over timeDuringJourney seconds per leg, either
 * returning to its Awake position and repeating or going back and forth; it can add Perlin jitter
 * and times its start, loop and stop sounds against each leg. AnimateScale eases a uniform scale
 * toward targetScale and removes itself once the scale is above the target.
 */
using UnityEngine;

public class moveObject : MonoBehaviour
{
	/// <summary>
	/// Offset from the position at the start of a leg, not an absolute target.
	/// </summary>
	public float newPosX;

	public float newPosY;

	public float newPosZ;

	public float timeDuringJourney = 10f;

	[Space(10f)]
	public bool noLerping;

	public bool snap;

	public bool perlinRandomMove;

	public float perlinIntesnity;

	private bool isLerpingForwards = true;

	private bool isLerpingBackwards = false;

	private Vector3 initPos;

	private Vector3 currentPos;

	private Vector3 newPos;

	private float timeStartedLerping;

	public AudioSource audioOnStart;

	public AudioSource audioTransform;

	public AudioSource audioOnStop;

	private void Awake()
	{
		initPos = base.gameObject.transform.position;
	}

	private void Start()
	{
		initialize(newPosX, newPosY, newPosZ);
	}

	private void initialize(float _newPosX, float _newPosY, float _newPosZ)
	{
		currentPos = base.gameObject.transform.position;
		// For a start at (1, 0, 0) and newPosX 2, the leg ends at (3, 0, 0).
		newPos = new Vector3(currentPos.x + _newPosX, currentPos.y + _newPosY, currentPos.z + _newPosZ);
		timeStartedLerping = Time.time;
		if (audioOnStart != null)
		{
			audioOnStart.Play();
		}
	}

	private void Update()
	{
		if (snap)
		{
			Snapping();
		}
		else
		{
			PingPongMovement();
		}
		if (perlinRandomMove)
		{
			// The movement step rewrites the position every frame, so this offset is a one-frame
			// jitter that is the same on all three axes.
			base.gameObject.transform.position = new Vector3(base.gameObject.transform.position.x + Mathf.PerlinNoise(Time.time, 0f) * perlinIntesnity, base.gameObject.transform.position.y + Mathf.PerlinNoise(Time.time, 0f) * perlinIntesnity, base.gameObject.transform.position.z + Mathf.PerlinNoise(Time.time, 0f) * perlinIntesnity);
		}
		if (!(audioOnStop != null))
		{
			return;
		}
		// With timeDuringJourney 10 and a 2-second stop clip, the loop sound may start between 0
		// and 8 seconds into a leg, and the stop sound between 8 and 9.9 seconds.
		if (Time.time - timeStartedLerping > 0f && Time.time - timeStartedLerping < timeDuringJourney - audioOnStop.clip.length && !audioOnStop.isPlaying && audioTransform != null && !audioTransform.isPlaying)
		{
			audioTransform.Play();
		}
		if (!(Time.time - timeStartedLerping < timeDuringJourney - 0.1f) || !(Time.time - timeStartedLerping > timeDuringJourney - audioOnStop.clip.length) || audioOnStop.isPlaying)
		{
			return;
		}
		if (audioOnStart != null && audioOnStart.isPlaying)
		{
			audioOnStart.Stop();
		}
		if (audioTransform != null && audioTransform.isPlaying)
		{
			audioTransform.Stop();
		}
		if (audioOnStop != null)
		{
			audioOnStop.Play();
		}
	}

	private void Snapping()
	{
		float elapsed = Time.time - timeStartedLerping;
		float fraction = elapsed / timeDuringJourney;
		base.gameObject.transform.position = Vector3.Lerp(currentPos, newPos, fraction);
		if (fraction >= 1f)
		{
			base.gameObject.transform.position = initPos;
			initialize(newPosX, newPosY, newPosZ);
		}
	}

	private void PingPongMovement()
	{
		if (isLerpingForwards)
		{
			float elapsed = Time.time - timeStartedLerping;
			float fraction = elapsed / timeDuringJourney;
			base.gameObject.transform.position = Vector3.Lerp(currentPos, newPos, fraction);
			// With noLerping set, the forward leg never turns and the object stays at newPos.
			if (fraction >= 1f && !noLerping)
			{
				isLerpingForwards = false;
				isLerpingBackwards = true;
				initialize(0f - newPosX, 0f - newPosY, 0f - newPosZ);
			}
		}
		if (isLerpingBackwards)
		{
			float elapsed = Time.time - timeStartedLerping;
			float fraction = elapsed / timeDuringJourney;
			base.gameObject.transform.position = Vector3.Lerp(currentPos, newPos, fraction);
			if (fraction >= 1f)
			{
				isLerpingForwards = true;
				isLerpingBackwards = false;
				initialize(newPosX, newPosY, newPosZ);
			}
		}
	}
}
public class AnimateScale : MonoBehaviour
{
	public float currentScale;

	public float targetScale = 0.5f;

	private void Start()
	{
	}

	private void Update()
	{
		// Each second closes about a tenth of the gap, so a scale rising from below nears
		// targetScale but does not pass it; only a scale above the target ends the component.
		currentScale += (targetScale - currentScale) / 10f * Time.deltaTime;
		base.transform.localScale = Vector3.one * currentScale;
		if (currentScale > targetScale)
		{
			currentScale = targetScale;
			base.transform.localScale = Vector3.one * currentScale;
			Object.Destroy(this);
		}
	}
}
