using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something the player uses by hitting it (a terminal). The hand weapons call SetFocus while they
/// aim at it and Activate when they hit it; Used stops further use.
/// </summary>
public class InteractiveObject : MonoBehaviour
{
    public bool Used;

    public bool CanBeUsedHandCuffed;

    public List<Renderer> highlightedRenderers = new List<Renderer>();

    protected float focusEffectIntensity;

    private void Update()
    {
        for (int i = 0; i < highlightedRenderers.Count; i++)
        {
            if (highlightedRenderers[i] == null)
            {
                continue;
            }
            for (int j = 0; j < highlightedRenderers[i].materials.Length; j++)
            {
                highlightedRenderers[i].materials[j].SetFloat("_Focus", focusEffectIntensity);
            }
        }
        // The aim calls SetFocus(true) each frame it stays on the object; this fades it otherwise.
        SetFocus(false);
        SetHighlight(!Used);
    }

    /// <summary>
    /// Builds up over about a sixth of a second of real time and fades over half a second.
    /// </summary>
    public virtual void SetFocus(bool focus)
    {
        focusEffectIntensity += focus ? Time.unscaledDeltaTime * 6f : -Time.unscaledDeltaTime * 2f;
        focusEffectIntensity = Mathf.Clamp01(focusEffectIntensity);
    }

    /// <summary>
    /// Marks the object as usable on its highlighted renderers.
    /// </summary>
    public void SetHighlight(bool highlight)
    {
        for (int i = 0; i < highlightedRenderers.Count; i++)
        {
            if (highlightedRenderers[i] == null)
            {
                continue;
            }
            for (int j = 0; j < highlightedRenderers[i].materials.Length; j++)
            {
                highlightedRenderers[i].materials[j].SetFloat("_Highlight", highlight ? 1f : 0f);
            }
        }
    }

    public virtual void Activate()
    {
        Used = true;
    }
}
