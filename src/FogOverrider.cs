/*
 * Pushes per-object fog, render-pass weights and ambient colors onto the materials of its child
 * renderers every frame, and can switch on a global skybox color override. Start collects the
 * materials and resets the global skybox flag, but only in play mode, so in the editor the
 * material loop has nothing to touch. Each Update writes only the groups whose flag is set, and
 * only while the overrider is active. It then asks SetLocalAmbient to run its own update.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class FogOverrider : MonoBehaviour
{
    public bool isOverriderActive = true;

    // fog override
    public bool overrideFog = false;
    public Color overrideFogColor = Color.cyan;
    public float overrideFogPower = 1.0f;
    public float overrideFogScale = 200f;

    // pass override
    public bool overridePass = false;
    public float overrideRegularPassValue = 1.0f;
    public float overrideEightiesPassValue = 0.0f;
    public float overridePrototypePassValue = 0.0f;
    public float overrideRedvisionPassValue = 0.0f;
    public float overrideGoldenPassValue = 0.0f;

    // skybox override
    public bool overrideSkybox = false;
    public Color overrideSkyboxColor = Color.red;

    // ambient override
    public bool overrideLocalAmbient = false;
    public Color overrideLocalAmbientColor = Color.black;
    public bool overrideDynamicAmbient = false;
    public Color overrideDynamicAmbientColor = Color.black;

    protected List<Material> materials = new List<Material>();
    protected Renderer[] renderers;


    public void ActivateOverrider(bool value)
    {
        // Turning the overrider off stops further writes, but values already written stay on the
        // materials.
        isOverriderActive = value;
    }

    void Start()
    {
        if (Application.isPlaying)
        {
            renderers = GetComponentsInChildren<Renderer>();

            foreach (Renderer r in renderers)
            {
                // Reading Renderer.materials gives each renderer its own material instances, so
                // the overrides don't spread to other objects that share the asset.
                materials.AddRange(r.materials.ToList());
            }

            Shader.SetGlobalFloat("_GlobalOverrideSkybox", 0.0f);
        }
    }

    private void publicUpdate()
    {
        if (isOverriderActive)
        {
            foreach (Material mat in materials)
            {
                if (overrideFog)
                {
                    mat.SetColor("_LocalFogColor", overrideFogColor);
                    mat.SetFloat("_LocalFogPower", overrideFogPower);
                    mat.SetFloat("_LocalFogScale", overrideFogScale);


                }
                if (overridePass)
                {
                    mat.SetFloat("_GlobalRegularPassPower", overrideRegularPassValue);
                    mat.SetFloat("_GlobalEightiesPassPower", overrideEightiesPassValue);
                    mat.SetFloat("_GlobalPrototypePassPower", overridePrototypePassValue);
                    mat.SetFloat("_GlobalRedvisionPassPower", overrideRedvisionPassValue);
                    mat.SetFloat("_GlobalGoldenPassPower", overrideGoldenPassValue);
                }
                // This sits inside the material loop, so the global skybox values are written once
                // per material and not at all when no materials were collected.
                if (overrideSkybox)
                {
                    Shader.SetGlobalColor("_GlobalOverrideSkyboxColor", overrideSkyboxColor);
                    Shader.SetGlobalFloat("_GlobalOverrideSkybox", 1.0f);
                }
                if (overrideLocalAmbient)
                {
                    mat.SetColor("_LightLocalAmbient", overrideLocalAmbientColor);
                }
                if (overrideDynamicAmbient)
                {
                    mat.SetColor("_LocalDynamicConcreteAmbient", overrideDynamicAmbientColor);
                }
            }
        }

        // Runs whether or not this overrider is active.
        if (SetLocalAmbient.Instance != null)
        {
            SetLocalAmbient.Instance.publicUpdate();
        }
    }

    // Update is called once per frame
    void Update()
    {

        publicUpdate();
    }
}
