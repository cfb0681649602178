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
        SetOnMaterials(highlightedRenderers, "_Focus", focusEffectIntensity);
        // The aim calls SetFocus(true) each frame it stays on the object; this fades it otherwise.
        SetFocus(false);
        SetHighlight(!Used);
    }

    /// <summary>
    /// Builds up over about a sixth of a second of real time and fades over half a second.
    /// </summary>
    public virtual void SetFocus(bool focus)
    {
        focusEffectIntensity = FocusStep(focusEffectIntensity, focus);
    }

    public static float FocusStep(float intensity, bool focus)
    {
        return Mathf.Clamp01(intensity + (focus ? Time.unscaledDeltaTime * 6f : -Time.unscaledDeltaTime * 2f));
    }

    /// <summary>
    /// Marks the object as usable on its highlighted renderers.
    /// </summary>
    public void SetHighlight(bool highlight)
    {
        SetOnMaterials(highlightedRenderers, "_Highlight", highlight ? 1f : 0f);
    }

    /// <summary>
    /// Sets the shader value on every material of the renderers that still stand.
    /// </summary>
    public static void SetOnMaterials(IList<Renderer> renderers, string name, float value)
    {
        for (int i = 0; i < renderers.Count; i++)
        {
            if (renderers[i] == null)
            {
                continue;
            }
            for (int j = 0; j < renderers[i].materials.Length; j++)
            {
                renderers[i].materials[j].SetFloat(name, value);
            }
        }
    }

    public virtual void Activate()
    {
        Used = true;
    }
}
