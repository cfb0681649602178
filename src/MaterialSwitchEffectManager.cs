/*
 * Owns the switch effects and each frame advances one transition from the first effect, which must
 * exist while a direction is set. Start and Stop reset every effect, then choose black or red.
 * Awake caches the shader property IDs that effects read, so it must run before any effect
 * updates. IsSwitchingEffect reports whether any effect is still mid-transition or has HDR phase
 * above zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialSwitchEffectManager : MonoBehaviour
{
    public Material DstMaterial;
    public Material SrcMaterial;

    public int HDRValueHandle { get; protected set; }
    public int BlackFocusValueHandle { get; protected set; }

    protected bool switchToBlack = false;
    protected bool switchToRed = false;

    public bool IsSwitchingEffect = false;

    public float Speed = 5f;

    public AnimationCurve HDR = new AnimationCurve();

    public float HDRAnimDelay = 3f;
    /// <summary>
    /// Limits red-switch recursion to 5 levels below the first effect.
    /// </summary>
    private int GraphDepth = 5;

    public List<MaterialSwitchEffect> MaterialSwitchEffects = new List<MaterialSwitchEffect>();

    public void Awake()
    {
        HDRValueHandle = Shader.PropertyToID("_HDRPhase");
        BlackFocusValueHandle = Shader.PropertyToID("_BlackFocus");
    }

    public void StartSwitchEffect()
    {
        for (int i = 0; i < MaterialSwitchEffects.Count; i++)
        {
            MaterialSwitchEffects[i].SetMaterialToSrcMaterial();
            MaterialSwitchEffects[i].Reset();
        }
        switchToBlack = true;
        switchToRed = false;
    }

    public void StopSwitchEffect()
    {
        for (int i = 0; i < MaterialSwitchEffects.Count; i++)
        {
            MaterialSwitchEffects[i].SetMaterialToDstMaterial();
            MaterialSwitchEffects[i].Reset();
        }
        switchToRed = true;
        switchToBlack = false;
    }



    /// <summary>
    /// Red takes priority; Start and Stop each clear the other flag, so only one is normally set.
    /// </summary>
    public void Update()
    {


        if (switchToRed)
        {
            MaterialSwitchEffects[0].SwitchToRedUpdate(0, GraphDepth);
        }
        else if (switchToBlack)
        {
            MaterialSwitchEffects[0].SwitchToBlackUpdate();
        }


        // Stops at the first active effect; with an empty list the flag becomes false.
        bool anyActive = false;
        for(int i = 0; i < MaterialSwitchEffects.Count; i++)
        {
            MaterialSwitchEffect msw = MaterialSwitchEffects[i];
            // Reset leaves Progress at 0.01, so after any start or stop this stays true until the
            // effect's progress reaches 1.
            if((msw.Progress > 0 && msw.Progress < 1) || msw.HDRProgress > 0)
            {
                anyActive = true;
                break;
            }
        }
        if(anyActive)
        {
            IsSwitchingEffect = true;
        }else
        {
            IsSwitchingEffect = false;
        }
    }
}
