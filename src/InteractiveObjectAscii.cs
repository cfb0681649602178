/*
 * Fades an ASCII-style interactive object by writing focusEffectIntensity into the _AlphaDecay
 * float of each highlighted renderer's materials every frame. Once focus is given or Activate
 * runs, the intensity only climbs toward 1.
 */
using UnityEngine;

public class InteractiveObjectAscii : InteractiveObject {
	bool disappearing;

	void Start()
	{
	}

	void Update()
	{
		for(int i = 0; i < highlightedRenderers.Count; i++) {
			if(highlightedRenderers[i] == null) {
				continue;
			}
			
			for (int j = 0; j < highlightedRenderers[i].materials.Length; j++)
			{
				highlightedRenderers[i].materials[j].SetFloat("_AlphaDecay", focusEffectIntensity);
			}	
		}

		SetFocus(disappearing);
		SetHighlight(!Used);
	}

	public override void SetFocus(bool focus)
	{
		if (focus)
			disappearing = true;
		// Rises by 0.05 per unscaled second, so it takes 20 seconds to go from 0 to 1. The
		// unfocused branch adds zero, so the value never falls here.
		focusEffectIntensity += focus ? Time.unscaledDeltaTime * 0.05f : -Time.unscaledDeltaTime * 0f;
		focusEffectIntensity = Mathf.Clamp01(focusEffectIntensity);
	}

	override public void Activate()
	{
		Used = true;
		focusEffectIntensity = 1.0f;
	}
}
