/*
 * Propagates a ready state along a chain of physics parts. A part becomes ready when its timer
 * runs out, or when it first hits the Environment layer, which also plays a sound. After delayTime
 * more seconds, a ready part marks the body its CharacterJoint connects to, and each direct child,
 * as ready. With self-destruction on, after two seconds an AnimHDRPhase is added that destroys the
 * object when it ends.
 */
using UnityEngine;

internal class HDRChainReaction : MonoBehaviour
{
	public delegate void OnReadyDelegate();

	private float time;

	private float delayTime;

	private OnReadyDelegate OnReady;

	private bool isReady;

	private bool selfdestruct;

	private bool selfdestructionOnOff;

	private float selfdestructTime = 2f;

	private bool delay = true;

	public bool IsReady
	{
		get
		{
			return isReady;
		}
		private set
		{
			// isReady is set before OnReady runs, so a callback reads true, and a re-entrant set
			// does not fire the callback again.
			if (value && !isReady)
			{
				isReady = value;
				if (OnReady != null)
				{
					OnReady();
				}
			}
			isReady = value;
		}
	}

	public AnimHDRPhase.OnAnimStop OnHDRAnimStop { get; private set; }

	public void Init(float time, float delayTime, OnReadyDelegate onReady = null, AnimHDRPhase.OnAnimStop onHDRAnimStop = null, bool selfdestruction = false)
	{
		this.time = time;
		this.delayTime = delayTime;
		OnReady = onReady;
		IsReady = false;
		OnHDRAnimStop = onHDRAnimStop;
		selfdestructionOnOff = selfdestruction;
	}

	public void Update()
	{
		if (selfdestructionOnOff)
		{
			if (selfdestruct)
			{
				return;
			}
			selfdestructTime -= Time.deltaTime;
			if (selfdestructTime <= 0f)
			{
				AnimHDRPhase animHDRPhase = AnimHDRPhase.AddAnimHDRPhaseComponent(base.gameObject, 0f, 1f, 0.25f, null);
				animHDRPhase.DestroyOnAnimEnd = true;
				selfdestruct = true;
			}
		}
		// Propagation happens once: clearing delay afterwards makes later frames skip this branch.
		if (IsReady && delay)
		{
			delayTime -= Time.deltaTime;
			if (!(delayTime <= 0f))
			{
				return;
			}
			CharacterJoint component = base.gameObject.GetComponent<CharacterJoint>();
			if (component != null && component.connectedBody != null)
			{
				HDRChainReaction component2 = component.connectedBody.GetComponent<HDRChainReaction>();
				if (component2 != null)
				{
					component2.IsReady = true;
				}
			}
			for (int i = 0; i < base.transform.childCount; i++)
			{
				HDRChainReaction component3 = base.transform.GetChild(i).GetComponent<HDRChainReaction>();
				if (component3 != null)
				{
					component3.IsReady = true;
				}
			}
			delay = false;
		}
		else if (!IsReady)
		{
			time -= Time.deltaTime;
			if (time <= 0f)
			{
				IsReady = true;
			}
		}
	}

	public void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.layer == LayerMask.NameToLayer("Environment") && !IsReady)
		{
			IsReady = true;
			AudioManager.Instance.PlayClip(AudioManager.AudioClips["SHATERABLE_COLLISION_SOUND"], null, 1f, AudioManager.Instance.mixerSfxEnvironment, 128, false, false, true);
		}
	}
}
