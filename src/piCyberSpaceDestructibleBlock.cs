/*
 * A block the player can erase. While the eraser keeps setting animateHover it shows the hover
 * material; after StartDestruction it flickers and shrinks for 0.35 s, then destroys itself, plays
 * effects and spawns particles. The static CubeCount goes up in Start and down on destruction, and
 * level timelines compare it to spot a removed block. Both sound synths are static and are built
 * by the first block to start.
 */
using UnityEngine;


public class piCyberSpaceDestructibleBlock : MonoBehaviour
{
    public GameObject particlesPrefab;

	private Vector3 startScale;

    private static SfxrSynth beepIn = null;
    private static SfxrSynth beepOut = null;

    public bool destructionStarted = false;
	public bool animateHover = false;
    public Material animateHoverMaterial;
    private Material startMaterial;
    private Renderer r;
    public bool Highlighted = false;

    public static int CubeCount = 0;

	private void Start()
    {
		startScale = transform.localScale;
        ++CubeCount;
        r = GetComponent<Renderer>();

        if ( beepIn == null )
        {
            beepIn = new SfxrSynth();
            beepIn.parameters.SetSettingsString("1,.5,,.3433,,.4856,.3,.2574,,.1907,,.2816,.382,,,,,,,,,,,,,1,,,,,,");
            beepIn.parameters.masterVolume = 0.01f;
            beepIn.CacheMutations(5, 0.005f);
        }

        if ( beepOut == null )
        {
            beepOut = new SfxrSynth();
            beepOut.parameters.SetSettingsString("3,.5,,.325,.3129,.2685,.3,.3402,,-.2141,,,,,,,,,,,,,,,,1,,,,,,");
            beepOut.parameters.masterVolume = 0.01f;
            beepOut.CacheMutations(5, 0.005f);
        }
	}
		
    const float destructionTime = 0.35f;
    float timer = 0f;


	private void Update()
	{
        if (animateHover && !Highlighted && !destructionStarted)
        {
            // Saved once, before the first swap, so clearing the highlight can restore the block's
            // own material.
            if ( startMaterial == null )
            {
                startMaterial = gameObject.GetComponent<Renderer>().materials[0];
            }

            r.materials[0] = animateHoverMaterial;
            r.material = animateHoverMaterial;
            Highlighted = true;
        }
        else if (!animateHover && Highlighted)
        {
            r.materials[0] = startMaterial;
            r.material = startMaterial;
            Highlighted = false;
        }

		if ( destructionStarted )
        {
            timer += Time.deltaTime;

            r.material = animateHoverMaterial;

            // sin(t·100) repeats about every 0.063 s, so the grey level swings between roughly
            // -0.94 and 1.06 and the block flickers.
            float value = 0.05f + (Mathf.Sin(Time.realtimeSinceStartup * 100f) + 0.01f);

            r.materials[0].color = new Color(value, value, value);
            r.material.color = new Color(value, value, value);

            // Linear shrink: at timer 0.175 s, progress is 0.5 and the block is half its start
            // size.
            transform.localScale = startScale * (1f - GetProgress());

            if ( timer > destructionTime )
            {
                // Destroy takes effect at the end of the frame, so transform.position below still
                // gives the block's place for the particles.
                Destroy(gameObject);

                Utilities.CameraEffects.CameraEffectsManager.Instance["RedTextPunch"].Play();
                Utilities.CameraEffects.CameraEffectsManager.Instance["TextPunch"].Play ();
                beepOut.Play();

                --CubeCount;

                GameObject particles = Instantiate(particlesPrefab, transform.position, Quaternion.identity) as GameObject;
            }
        }

		// Cleared every frame, so the highlight lasts only while the eraser's ray keeps setting
		// it.
		animateHover = false;
	}

	float GetProgress()
	{
		return Mathf.Clamp01(timer / destructionTime);
	}

	/// <summary>
	/// particlesPrefab and animateHoverMaterial must be set first, as the eraser does, because the
	/// destruction branch of Update uses both. The 4 s look lock is later released by the level
	/// timeline.
	/// </summary>
	public void StartDestruction()
	{
        beepIn.Play();

		timer = 0f;
		destructionStarted = true;

        Utilities.CameraEffects.CameraEffectsManager.Instance["RedTextPunch"].Play ();

        LevelFlowControl.Instance.LockPlayerLookAt(transform, true, 4f);
    }
}
