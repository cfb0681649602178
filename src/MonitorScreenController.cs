/*
 * Drives the shader values on the materials of a monitor mesh, showing either a sprite-sheet
 * texture or a shared camera texture. MonitorScreenDistributor gives each child controller a
 * random Delay and its texture settings through setScreen, which applies them at once only when
 * Delay is already negative. Update counts Delay down in unscaled time and, once it is negative,
 * applies the values again every frame. It plays a switch-off sound once if HasPlayedSoundAlready
 * was cleared. Start must run before UpdateMaterialValues, because it caches the materials and
 * shader property IDs.
 */
using UnityEngine;

public class MonitorScreenController : MonoBehaviour
{
    private MeshRenderer renderer;
    private Material[] cachedMaterials;
    /// <summary>
    /// Indices into the renderer's material array that this controller drives; each must be a valid
    /// index.
    /// </summary>
    public int[] materialList = new int[1];

    // need these variables to get a "preview" of the screen
    protected GameObject target;

    // Variables that will be set from the outside (by the Distributor).
    protected Texture textureOnScreen;
    protected int framesHorizontally;
    protected int framesVertically;
    protected int framesPerSecond;
    public bool overrideScreenWithCamera;

    private bool updateNextFrame = true; //to catch a oneframe deley on start from the distributor
    /// <summary>
    /// Seconds to wait before values are applied; a negative value means apply now.
    /// </summary>
    public float Delay = -1.0f;
    /// <summary>
    /// True means no sound; the distributor clears it when the switch sound is wanted.
    /// </summary>
    public bool HasPlayedSoundAlready = true;

    private int _PositionOffsetID;
    private int _NumXID;
    private int _NumYID;
    private int _PlaybackSpeedID;
    private int _MainTexID;

    public void setScreen(Texture tos, int fh, int fv, int fps, bool over = false)
    {
        textureOnScreen = tos;
        framesHorizontally = fh;
        framesVertically = fv;
        framesPerSecond = fps;
        overrideScreenWithCamera = over;

        if (Delay < 0.0f)
            UpdateMaterialValues();
    }

    public void setScreen(bool over)
    {
        overrideScreenWithCamera = true;

        if (Delay < 0.0f)
            UpdateMaterialValues();
    }

    public void UpdateMaterialValues()
    {
        var materialID = -1;

        for (var i = 0; i < materialList.Length; i++)
        {
            materialID = materialList[i];
            // Offset per slot from world position: slot 1 at (2, 0, 3) gets 5, while slot 0 always
            // gets 0.
            cachedMaterials[materialID].SetFloat(_PositionOffsetID, materialID * (transform.position.x + transform.position.y + transform.position.z));
            if (overrideScreenWithCamera)
            {
                // Camera mode shows GlobalMonitorTexture as a single 1 x 1 frame; without the
                // global instance it only raises updateNextFrame.
                if (GlobalShaderValueControl.Instance != null)
                {
                    cachedMaterials[materialID].SetFloat(_NumXID, 1);
                    cachedMaterials[materialID].SetFloat(_NumYID, 1);
                    cachedMaterials[materialID].SetFloat(_PlaybackSpeedID, framesPerSecond);
                    cachedMaterials[materialID].SetTexture(_MainTexID, GlobalShaderValueControl.Instance.GlobalMonitorTexture);
                }
                else
                {
                    updateNextFrame = true;
                }
            }
            else
            {
                cachedMaterials[materialID].SetFloat(_NumXID, framesHorizontally);
                cachedMaterials[materialID].SetFloat(_NumYID, framesVertically);
                cachedMaterials[materialID].SetFloat(_PlaybackSpeedID, framesPerSecond);
                cachedMaterials[materialID].SetTexture(_MainTexID, textureOnScreen);
            }
            renderer.materials = cachedMaterials;
        }

    }

    // Use this for initialization
    void Start()
    {
        if (target == null)
            target = this.gameObject;

        // Reading materials gives this renderer its own material instances, so the values set per
        // screen do not reach other meshes that share the material.
        renderer = target.gameObject.GetComponent<MeshRenderer>();
        cachedMaterials = renderer.materials;
        _PositionOffsetID = Shader.PropertyToID("_PositionOffset");
        _NumXID = Shader.PropertyToID("_NumX");
        _NumYID = Shader.PropertyToID("_NumY");
        _PlaybackSpeedID = Shader.PropertyToID("_PlaybackSpeed");
        _MainTexID = Shader.PropertyToID("_MainTex");
    }

    // Update is called once per frame
    void Update()
    {
        Delay -= Time.unscaledDeltaTime;

        // After the delay runs out the flag is raised again every frame, so the material values
        // are reapplied on each Update.
        if (Delay < 0.0f)
            updateNextFrame = true;
        else
            return;

        if (updateNextFrame)
        {
            updateNextFrame = false;
            UpdateMaterialValues();

            if (!HasPlayedSoundAlready)
            {
                HasPlayedSoundAlready = true;
                // The added RandomizePitchOnStart component goes on the object returned by
                // PlayClip.
                AudioManager.Instance.PlayClip(AudioManager.AudioClips["HackerMonitorSwitchOff"], transform.position, 0.02f, AudioManager.Instance.mixerInterfaceSFX).gameObject.AddComponent<RandomizePitchOnStart>();
            }
        }
    }
}
