/*
 * Drives a disappear animation on a GameObject. It first waits out a delay, then samples an
 * HDR-phase curve and a scale curve each frame. It writes the phase, and optionally a world-space
 * scale matrix, into the materials of its listed renderers, and shrinks either the transform or,
 * through the shader, the vertices. A sound plays once the scale drops below half, and the object
 * is destroyed or deactivated at the end. Timing and curves come from its own fields or, with
 * UseDefaults, from StaticParticles.CURRENT.AnimHDRPhaseDefault. AddAnimHDRPhaseComponent attaches
 * or reuses the component at runtime, and OnEnable resets the timers so a deactivated object can
 * replay.
 */
using UnityEngine;
using System.Collections.Generic;
using Utilities.CameraEffects;

public class AnimHDRPhase : MonoBehaviour, IMaterialParameterRecorder {

    /// <summary>
    /// Seconds of Time.deltaTime that must pass before anything happens; until then Update returns
    /// early without touching materials, scale or sound.
    /// </summary>
    public float ScaledTimeDelay = 0f;
    /// <summary>
    /// Counted after ScaledTimeDelay ends: _time also advances by Time.deltaTime, and both curves
    /// stay at time 0 until _time exceeds this value.
    /// </summary>
    public float UnscaledTimeDelay = 0f;

    public float Duration = 1.0f;

    public List<Component> Renderers = new List<Component>();
    public AnimationCurveWrapper HDRPhaseCurve = new AnimationCurveWrapper("HDRPhase", Color.magenta);
    public AnimationCurveWrapper ScaleCurve = new AnimationCurveWrapper("Scale", Color.magenta);
    public bool UseDefaults = true;
    /// <summary>
    /// _time only starts counting after the ScaledTimeDelay wait; _scaledTime counts that wait.
    /// </summary>
    private float _time;
    private float _scaledTime;

    /// <summary>
    /// Shared by all instances and filled from AudioManager's clip table by the first Awake that
    /// finds it null.
    /// </summary>
    public static GameObject disappearSound;
    /// <summary>
    /// Set once the sound has played and not cleared by OnEnable, so each component instance plays
    /// it at most once.
    /// </summary>
    private bool playedSound = false;

    public delegate void OnAnimStop(AnimHDRPhase anim);
    private OnAnimStop onAnimStop;

    public bool DestroyOnAnimEnd = false;

    private int hdrProperty;
    private LanridorThis lanridorThis;
    /// <summary>
    /// Last HDR phase written to the materials; it only changes on frames where a renderer is
    /// visible, and RecordMaterialValue reports it.
    /// </summary>
    private float value;

    public bool UseVertexScale = false;
    public Transform VertexScaleTransform;
    /// <summary>
    /// Resolved in Awake, and only when UseVertexScale is already true at that point.
    /// </summary>
    private int world2LocalScaledObjectProperty;
    private int useVertexScaleProperty;

    private void Awake()
    {
        // With UseDefaults, these two inspector values are replaced by the shared defaults;
        // UnscaledTimeDelay has no default and is kept.
        if(UseDefaults)
        {
            Duration = StaticParticles.CURRENT.AnimHDRPhaseDefault.Duration;
            ScaledTimeDelay = StaticParticles.CURRENT.AnimHDRPhaseDefault.ScaledTimeDelay;
        }
        if(disappearSound == null)
        {
            disappearSound = AudioManager.AudioClipsGameObjects["Sounds/particle_disappear"];
        }

        if(UseVertexScale)
        {
            world2LocalScaledObjectProperty = Shader.PropertyToID("_World2LocalScaledObject");
            useVertexScaleProperty = Shader.PropertyToID("_UseVertexScale");
        }
    }

    public static AnimHDRPhase AddAnimHDRPhaseComponent(GameObject gameObject, float unscaledTimeDelayMin, float unscaledTimeDelayMax, float scaledTimeDelay, OnAnimStop onAnimStop = null)
    {
        // Draws one random delay between min and max and forwards it to the other overload.
        return AddAnimHDRPhaseComponent(gameObject, UnityEngine.Random.RandomRange(unscaledTimeDelayMin, unscaledTimeDelayMax), scaledTimeDelay, onAnimStop);
    }
    /// <summary>
    /// Awake runs inside AddComponent, before the delays below are set, so the passed
    /// ScaledTimeDelay overrides the default one. The RendererWrapper is preferred over the
    /// Renderer, each call appends another Renderers entry, and onAnimStop replaces any earlier
    /// callback.
    /// </summary>
    public static AnimHDRPhase AddAnimHDRPhaseComponent(GameObject gameObject, float unscaledTimeDelay = 0, float scaledTimeDelay = 0, OnAnimStop onAnimStop = null)
    {
        AnimHDRPhase anim = gameObject.GetComponent<AnimHDRPhase>();
        if (anim == null)
        {
            anim = gameObject.AddComponent<AnimHDRPhase>();
        }
        else
        {
            // Enabling a disabled component runs OnEnable, which restarts the timers.
            anim.enabled = true; //re-enable component if disabled
        }
        
        RendererWrapper rendererWrapper = gameObject.GetComponent<RendererWrapper>();

        if (rendererWrapper != null)
        {
            anim.Renderers.Add(rendererWrapper);
        }
        else
        {
            anim.Renderers.Add(gameObject.GetComponent<Renderer>());
        }
        anim.UnscaledTimeDelay = unscaledTimeDelay;
        anim.ScaledTimeDelay = scaledTimeDelay;

        anim.onAnimStop = onAnimStop;

        return anim;
    }
    private void OnEnable()
    {
        _time = 0f;
        _scaledTime = 0f;
        hdrProperty = Shader.PropertyToID("_HDRPhase");
    }

    // Update is called once per frame
    void Update () {        
        if (_scaledTime < ScaledTimeDelay)
        {
            _scaledTime += Time.deltaTime;
            return;
        }

        bool isVisible = true;
        float curveTime = 0f;
        // curveTime stays 0 until _time passes UnscaledTimeDelay. Example: UnscaledTimeDelay 0.2
        // and _time 0.5 give curveTime 0.3.
        _time += Time.deltaTime;
        if (_time > UnscaledTimeDelay)
        {
            curveTime = _time - UnscaledTimeDelay;
        }

        // CALC SCALE
        float t = GetScaleCurve().Evaluate(curveTime);

        Matrix4x4 m = Matrix4x4.identity;
        // Maps a world point into VertexScaleTransform's local space, scales it by t about that
        // local origin, then maps it back to world. The shader receives this matrix in place of a
        // transform scale.
        if (UseVertexScale)
        {
            //calc scale matrix
            Matrix4x4 scaleMatrix = Matrix4x4.Scale(new Vector3(t, t, t));
            //calc world space scale matrix
            m = VertexScaleTransform.worldToLocalMatrix.inverse * scaleMatrix * VertexScaleTransform.worldToLocalMatrix;
        }
        // SET VALUE
        if (AreRenderersVisible())
        {
            // Materials are written only while at least one listed renderer is visible;
            // off-screen, time still advances but the previous value stays.
            value = GetHDRPhaseCurve().Evaluate(curveTime);

            for (int i = 0; i < Renderers.Count; i++)
            {
                Component comp = Renderers[i];
                // Each entry is tested as both a Renderer and a RendererWrapper; Renderer.material
                // gives that renderer its own material instance.
                Renderer renderer = comp as Renderer;
                if (renderer != null)
                {
                    renderer.material.SetFloat(hdrProperty, value);                    
                    if (UseVertexScale)
                    {
                        renderer.material.SetMatrix(world2LocalScaledObjectProperty, m);
                        renderer.material.SetFloat(useVertexScaleProperty, 1f);
                    }
                }

                RendererWrapper wrapper = comp as RendererWrapper;
                if (wrapper != null)
                {
                    wrapper.material.SetFloat(hdrProperty, value);
                    if (UseVertexScale)
                    {
                        wrapper.material.SetMatrix(world2LocalScaledObjectProperty, m);
                        wrapper.material.SetFloat(useVertexScaleProperty, 1f);
                    }
                }
            }
        }

        // SET SCALE
        if (!UseVertexScale)
            transform.localScale = new Vector3(t, t, t);

        // PLAY SOUND
        if (t < 0.5f && !playedSound)
        {
            // Fires on the first frame the scale curve value is below 0.5.
            AudioSource audioSource = AudioManager.Instance.PlaySound(disappearSound, transform.position, 0, 128);
            playedSound = true;                        
        }       

        // IF FINISHED
        if (curveTime >= Duration)
        {           
            // Ends once curveTime reaches Duration, so the whole run takes ScaledTimeDelay +
            // UnscaledTimeDelay + Duration of accumulated deltaTime.
            Stop();
            return;
        }


    }

    /// <summary>
    /// True if any entry is visible; an empty list counts as invisible, so no material is written.
    /// </summary>
    private bool AreRenderersVisible()
    {
        for (int i = 0; i < Renderers.Count; i++)
        {
            RendererWrapper wrapper = Renderers[i] as RendererWrapper;
            if (wrapper != null)
            {
                if (wrapper.isVisible)
                {
                    return true;
                }
            }
            Renderer renderer = Renderers[i] as Renderer;
            if (renderer != null)
            {
                if (renderer.isVisible)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Destroy takes effect after the current frame, so the children below are still reachable.
    /// Child particle systems are stopped, rewound, cleared and hidden so they don't reappear on
    /// the next activation, and the callback runs last.
    /// </summary>
    private void Stop()
    {
        if (DestroyOnAnimEnd)
        {
            this.gameObject.ReleaseRecorders();
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
        foreach (Transform child in this.transform)
        {
            if (child.GetComponent<ParticleSystem>() != null)
            {
                ParticleSystem ps = child.GetComponent<ParticleSystem>();
                ps.Stop();
                ps.time = 0;
                ps.Clear(true);
                ps.GetComponent<Renderer>().enabled = false;
            }
        }
        if (onAnimStop != null)
            onAnimStop(this);
    }
    
    /// <summary>
    /// Read every frame, so with UseDefaults any change to the shared curves affects animations
    /// already running.
    /// </summary>
    private AnimationCurveWrapper GetHDRPhaseCurve()
    {
        if (!UseDefaults)
        {
            return HDRPhaseCurve;
        }
        else
        {
            return StaticParticles.CURRENT.AnimHDRPhaseDefault.HDRPhaseCurve;
        }
    }
    private AnimationCurveWrapper GetScaleCurve()
    {
        if (!UseDefaults)
        {
            return ScaleCurve;
        }
        else
        {
            return StaticParticles.CURRENT.AnimHDRPhaseDefault.ScaleCurve;
        }
    }

    public void RecordMaterialValue(LanridorObjectGenericKeyFrame keyFrame)
    {
        // Stored under the shader property name, using the value from the last visible frame.
        keyFrame.AddMaterialValue("_HDRPhase", value);
    }
}
