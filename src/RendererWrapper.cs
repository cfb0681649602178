/*
 * Wraps a Unity Renderer with one MaterialWrapper per shared material, each built from the
 * definition MaterialDefinitions returns for that material. Init runs from Awake and builds
 * nothing unless every material has a definition. Callers set RequiresUpdate, and the next
 * OnWillRenderObject flushes each wrapper's current material into the renderer. Recordable
 * properties store a material index and a property ID so the Get calls reach the right wrapper.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class RendererWrapper : MonoBehaviour
{
    public delegate void OnDisableDelegate();
    public delegate void OnEnableDelegate();

    public OnDisableDelegate OnDisableRenderer;

    public OnEnableDelegate OnEnableRenderer;

    public Renderer Renderer;

    public MaterialWrapper[] materials;

    /// <summary>
    /// Buffer reused by Flush; after Init or Flush, slot i holds the current material of
    /// materials[i].
    /// </summary>
    protected Material[] sharedMaterials;

    public MaterialWrapper material
    {
        get
        {
            return materials[0];
        }
    }

    public Material sharedMaterial
    {
        get
        {
            return material.MaterialDefinition.Material;
        }
    }

    /// <summary>
    /// Locates one property: the ID taken from that material's definition, plus its index into
    /// materials.
    /// </summary>
    public struct RecordableProperty
    {
        public int ID;
        public int MaterialIndex;

        public MaterialDefinition.MaterialPropertyType Type;
    }

    public List<RecordableProperty> RecordableProperties = new List<RecordableProperty>();

    /// <summary>
    /// The setter writes Renderer.enabled both before and after the callbacks, so the requested
    /// value wins even if a callback changes it.
    /// </summary>
    public bool enabled
    {
        get
        {
            return Renderer != null ? Renderer.enabled : false;
        }
        set
        {
            if (Renderer != null)
            {
                Renderer.enabled = value;
            }

            if (value == false && OnDisableRenderer != null)
            {
                OnDisableRenderer();
            }
            else if (value == true && OnEnableRenderer != null)
            {
                OnEnableRenderer();
            }

            if (Renderer != null)
            {
                Renderer.enabled = value;
            }
        }
    }

    public bool castShadows
    {
        get
        {
            return Renderer != null ? Renderer.castShadows : false;
        }
        set
        {
            if (Renderer != null)
            {
                Renderer.castShadows = value;
            }
        }
    }


    public ShadowCastingMode shadowCastingMode
    {
        get
        {
            return Renderer != null ? Renderer.shadowCastingMode : ShadowCastingMode.Off;
        }
        set
        {
            if (Renderer != null)
            {
                Renderer.shadowCastingMode = value;
            }
        }
    }

    public bool isVisible
    {
        get
        {
            return Renderer != null ? Renderer.isVisible : false;
        }
    }

    protected bool initialized = false;

    public void Awake()
    {
        Init();
    }

    public void Init()
    {
        // Guarded by initialized, so calls after a success do nothing. If any material lacks a
        // definition, Init returns before building anything and initialized stays false, so a
        // later call can retry.
        if (!initialized && Renderer != null)
        {
            Material[] rendererMaterials = Renderer.sharedMaterials;

            for (int j = 0; j < rendererMaterials.Length; j++)
            {
                if (MaterialDefinitions.Instance.GetDefinition(rendererMaterials[j]) == null)
                {
                    return;
                }
            }

            sharedMaterials = new Material[Renderer.sharedMaterials.Length];
            materials = new MaterialWrapper[Renderer.sharedMaterials.Length];

            for (int i = 0; i < rendererMaterials.Length; i++)
            {
                materials[i] = new MaterialWrapper(this);
                materials[i].Init(MaterialDefinitions.Instance.GetDefinition(rendererMaterials[i]));
                sharedMaterials[i] = materials[i].GetCurrentMaterial();
            }

            initialized = true;
        }
    }

    /// <summary>
    /// Unity calls this per camera just before rendering. Flushing only while RequiresUpdate is set
    /// gathers many changes into one assignment of Renderer.materials.
    /// </summary>
    public void OnWillRenderObject()
    {
        if (RequiresUpdate)
        {
            Flush();
            RequiresUpdate = false;
        }
    }

    public bool RequiresUpdate
    {
        get;
        set;
    }

    /// <summary>
    /// Relies on Init having built materials and sharedMaterials, and copies every wrapper's
    /// current material into the buffer before assigning the whole array.
    /// </summary>
    public void Flush()
    {
        for (int i = 0; i < materials.Length; i++)
        {
            sharedMaterials[i] = materials[i].GetCurrentMaterial();
        }
        Renderer.materials = sharedMaterials;
    }

    public bool IsDestroyed
    {
        get;
        private set;
    }

    /// <summary>
    /// The flag is set first because Object.Destroy removes the component only at the end of the
    /// frame, so code running until then can check IsDestroyed.
    /// </summary>
    public void Destroy()
    {
        IsDestroyed = true;
        Object.Destroy(this);
    }

    /// <summary>
    /// OnDisable calls OnDestroy on each wrapper. Re-enabling then requests a flush so the renderer
    /// receives each wrapper's current material again.
    /// </summary>
    public void OnEnable()
    {
        if (materials != null)
        {
            RequiresUpdate = true;
        }
    }

    public void OnDisable()
    {
        if (materials != null)
        {
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i].OnDestroy();
            }
        }
    }

    /// <summary>
    /// Adds one entry per material whose definition has this name, so a name shared by three
    /// materials yields three entries. A name found nowhere adds nothing, and repeating a call adds
    /// duplicates.
    /// </summary>
    public void AddRecordableProperty(string name)
    {
        for (int i = 0; i < materials.Length; i++)
        {
            var materialProperty = materials[i].MaterialDefinition.GetProperty(name);
            if (materialProperty != null)
            {
                var property = new RecordableProperty();
                property.ID = materialProperty.ID;
                property.MaterialIndex = i;
                property.Type = materialProperty.Type;
                RecordableProperties.Add(property);
            }
        }
    }

    /// <summary>
    /// Each getter picks the wrapper by the stored MaterialIndex and reads by ID; passing by ref
    /// avoids copying the struct.
    /// </summary>
    public float GetFloat(ref RecordableProperty recordableProperty)
    {
        return materials[recordableProperty.MaterialIndex].GetFloat(recordableProperty.ID);
    }

    public Color GetColor(ref RecordableProperty recordableProperty)
    {
        return materials[recordableProperty.MaterialIndex].GetColor(recordableProperty.ID);
    }

    public Vector4 GetVector(ref RecordableProperty recordableProperty)
    {
        return materials[recordableProperty.MaterialIndex].GetVector(recordableProperty.ID);
    }

    public Texture GetTexture(ref RecordableProperty recordableProperty)
    {
        return materials[recordableProperty.MaterialIndex].GetTexture(recordableProperty.ID);
    }

    public Matrix4x4 GetMatrix(ref RecordableProperty recordableProperty)
    {
        return materials[recordableProperty.MaterialIndex].GetMatrix(recordableProperty.ID);
    }
}
