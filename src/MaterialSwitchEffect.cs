/*
 * A node in a graph of per-renderer effects, driven each frame from the manager's first effect. In
 * the black switch, Progress rises by Speed times unscaled time; past 0.5 the black focus is
 * pinned to 1, and only then does the wave spread to neighbours. In the red switch, recursion
 * stops after depthMax levels, and each node waits until its delay passes depthMax minus depth, so
 * farther nodes start later. Reset must run before each switch because Progress persists.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialSwitchEffect : MonoBehaviour
{
    public float Progress { get; protected set; }
    public float HDRProgress { get; protected set; }
    public float BlackFocusProgress { get; protected set; }

    public MaterialSwitchEffectManager Manager;

    public RendererWrapper Renderer;
    

    public List<MaterialSwitchEffect> ConnectedEffects = new List<MaterialSwitchEffect>();

    protected float prevProgress = 0f;
    protected float delay;
    private bool inBlackUpdate;

    /// <summary>
    /// The guard skips a node already on the call stack, so a cycle A→B→C→A stops at A.
    /// </summary>
    public void SwitchToBlackUpdate(MaterialSwitchEffect invoker = null)
    {
        if (inBlackUpdate)
        {
            return;
        }
        inBlackUpdate = true;
        if (Renderer != null)
        {
            Progress += Manager.Speed * Time.unscaledDeltaTime;
            Progress = Mathf.Clamp01(Progress);
            if (Progress > .5f && prevProgress <= .5f)
            {
                SetMaterialToDstMaterial();
            }
            // Example: Progress 0.25 gives HDR and black focus 0.5; Progress 0.75 gives HDR 0.5
            // with focus 1; Progress 1 gives HDR 0.
            if (Progress >= 0f && Progress < .5f)
            {
                BlackFocusProgress = HDRProgress = (Progress * 2f);
            }
            else
            {
                HDRProgress = (1f - (Progress - .5f) * 2f);
                BlackFocusProgress = 1f;
            }

            Renderer.material.SetFloat(Manager.BlackFocusValueHandle, BlackFocusProgress);
            Renderer.material.SetFloat(Manager.HDRValueHandle, Manager.HDR.Evaluate(HDRProgress));

            prevProgress = Progress;

            // Only nodes on the current call path are skipped, so a node reachable by more than one
            // path may update more than once per frame.
            if (Progress > .5f)
            {
                for (int i = 0; i < ConnectedEffects.Count; i++)
                {
                    MaterialSwitchEffect e = ConnectedEffects[i];
                    if (e != invoker)
                    {
                        e.SwitchToBlackUpdate(this);
                    }
                }
            }
        }
        inBlackUpdate = false;
    }

    /// <summary>
    /// There is no re-entry guard here; recursion ends at depthMax, and only the direct invoker is
    /// skipped.
    /// </summary>
    public void SwitchToRedUpdate(int depth, int depthMax, MaterialSwitchEffect invoker = null)
    {
        if (Renderer != null)
        {
            BlackFocusProgress = 1f;
            // With depthMax 5, a node at depth 2 waits until delay exceeds 3; at Speed 5 that
            // takes about 0.6 s. Delay uses scaled time, so it stops when timeScale is 0.
            if (delay > (depthMax - depth))
            {
                Progress += Manager.Speed * Time.unscaledDeltaTime;
                Progress = Mathf.Clamp01(Progress);
                if (Progress > .5f && prevProgress <= .5f)
                {
                    SetMaterialToSrcMaterial();
                }
                if (Progress >= 0f && Progress < .5f)
                {
                    HDRProgress = (Progress * 2f);
                }
                else
                {
                    HDRProgress = (1f - (Progress - .5f) * 2f);

                }

                // The black focus falls linearly from 1 to 0 as Progress goes from 0 to 1.
                BlackFocusProgress = 1f - Progress;
                prevProgress = Progress;
            }
            else
            {
                delay += Manager.Speed * Time.deltaTime;
            }
            Renderer.material.SetFloat(Manager.BlackFocusValueHandle, BlackFocusProgress);
            Renderer.material.SetFloat(Manager.HDRValueHandle, Manager.HDR.Evaluate(HDRProgress));
        }

        // Children are still visited when this node has no Renderer.
        if (depth < depthMax)
        {
            for (int i = 0; i < ConnectedEffects.Count; i++)
            {
                MaterialSwitchEffect e = ConnectedEffects[i];
                if (e != invoker)
                {
                    e.SwitchToRedUpdate(depth + 1, depthMax, this);
                }
            }
        }
    }

    /// <summary>
    /// Writes only the black-focus float (1); no material is swapped. The sibling below writes 0.
    /// </summary>
    public void SetMaterialToDstMaterial()
    {
        Renderer.material.SetFloat(Manager.BlackFocusValueHandle, 1f);
    }

    public void SetMaterialToSrcMaterial()
    {
        Renderer.material.SetFloat(Manager.BlackFocusValueHandle, 0f);
    }

    /// <summary>
    /// Works only in play mode, and needs Renderer and Manager assigned. The small nonzero start
    /// values mark the effect as active to the manager.
    /// </summary>
    public void Reset()
    {
        if (Application.isPlaying)
        {
            Progress = 0.01f;
            prevProgress = 0f;
            delay = 0f;
            HDRProgress = 0.01f;
            Renderer.material.SetFloat(Manager.HDRValueHandle, Manager.HDR.Evaluate(HDRProgress));
            BlackFocusProgress = 0.01f;
            Renderer.material.SetFloat(Manager.BlackFocusValueHandle, BlackFocusProgress);
        }
    }
}
