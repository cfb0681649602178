/*
 * Drives one material's _HDRPhaseB value through a fade-in curve, a hold and a fade-out curve,
 * timed in scaled game time. One of the public Init overloads must be called to set the target and
 * the curves. Update then writes the value each frame, and RecordMaterialValue copies the latest
 * value into a keyframe.
 */
using UnityEngine;

internal class SimpleHDRAnim : MonoBehaviour, IMaterialParameterRecorder
{
    public void Init(RendererWrapper rendererWrapper, AnimationCurve fadeInCurve, AnimationCurve fadeOutCurve, float delay = 0f)
    {
        this.rendererWrapper = rendererWrapper;
        this.Init(fadeInCurve, fadeOutCurve, delay);
    }

    public void Init(Renderer renderer, AnimationCurve fadeInCurve, AnimationCurve fadeOutCurve, float delay = 0f)
    {
        this.renderer = renderer;
        this.Init(fadeInCurve, fadeOutCurve, delay);
    }

    protected void Init(AnimationCurve fadeInCurve, AnimationCurve fadeOutCurve, float delay = 0f)
    {
        this.fadeInCurve = fadeInCurve;
        this.fadeOutCurve = fadeOutCurve;
        this.delay = delay;

        // Each curve's length is the time of its last key, so each curve needs at least one key.
        this.fadeInTime = fadeInCurve.keys[fadeInCurve.length - 1].time;
        this.fadeOutTime = fadeOutCurve.keys[fadeOutCurve.length - 1].time;

        this.hdrPhaseB = Shader.PropertyToID("_HDRPhaseB");
    }

    private void Update()
    {
        this.time += Time.deltaTime;
        this.value = 0f;

        // Example: with a 1 s fade-in, a 0.5 s delay and a 2 s fade-out, the fade-in's end value
        // is held at 1.2 s, the fade-out curve is read at 0.5 s when the time is 2.0 s, and from
        // 3.5 s on the value stays 0.
        if (this.time < this.fadeInTime)
            this.value = this.fadeInCurve.Evaluate(this.time);
        else if (this.time < this.fadeInTime + this.delay)
            this.value = this.fadeInCurve.Evaluate(this.fadeInTime);
        else if (this.time < this.fadeInTime + this.delay + this.fadeOutTime)
            this.value = this.fadeOutCurve.Evaluate(this.time - (this.delay + this.fadeInTime));

        // The wrapper is used when set; the plain renderer is used only when there is no wrapper.
        if(this.rendererWrapper != null)
            this.rendererWrapper.material.SetFloat(this.hdrPhaseB, this.value);
        else if (this.renderer != null)
            this.renderer.material.SetFloat(this.hdrPhaseB, this.value);
    }

    public void RecordMaterialValue(LanridorObjectGenericKeyFrame keyFrame)
    {
        keyFrame.AddMaterialValue("_HDRPhaseB", this.value);
    }

    AnimationCurve fadeInCurve;
    AnimationCurve fadeOutCurve;

    float time;
    float delay;

    float fadeInTime;
    float fadeOutTime;

    Renderer renderer;
    RendererWrapper rendererWrapper;

    int hdrPhaseB;
    float value;

    LanridorThis lanridorThis;
    bool unregistered;
}
