/*
 * A per-renderer wrapper over a shared material from a MaterialDefinition. It creates a private
 * copy only on the first write, and keeps values for custom properties in its own table keyed by
 * shader ID. Reads check that table first, then the copy or the shared material; writes update
 * both the table and the copy. Init or SetMaterial must run before any get or set, since IDs come
 * from the definition.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialWrapper
{
    /// <summary>
    /// Holds one slot per type; only the slot matching Definition.Type is meaningful. Textures are
    /// never stored here.
    /// </summary>
    public class CustomMaterialProperty
    {
        public MaterialDefinition.CustomMaterialPropertyDefinition Definition;

        protected float floatValue = 0f;
        protected Color colorValue = Color.black;
        protected Vector4 vectorValue = Vector4.zero;
        /// <summary>
        /// Starts as zero, not identity, until ResetToDefault copies the default.
        /// </summary>
        protected Matrix4x4 matrixValue = Matrix4x4.zero;

        public CustomMaterialProperty(MaterialDefinition.CustomMaterialPropertyDefinition definition)
        {
            Definition = definition;
        }

        /// <summary>
        /// Texture and Undefined types leave every slot unchanged.
        /// </summary>
        public void ResetToDefault()
        {
            switch (Definition.Type)
            {
                case MaterialDefinition.MaterialPropertyType.Float:
                    floatValue = Definition.DefaultValue.GetFloat();
                    break;
                case MaterialDefinition.MaterialPropertyType.Color:
                    colorValue = Definition.DefaultValue.GetColor();
                    break;
                case MaterialDefinition.MaterialPropertyType.Vector:
                    vectorValue = Definition.DefaultValue.GetVector();
                    break;
                case MaterialDefinition.MaterialPropertyType.Matrix:
                    matrixValue = Definition.DefaultValue.GetMatrix();
                    break;
            }
        }

        public Matrix4x4 GetMatrix()
        {
            return matrixValue;
        }

        public void SetMatrix(Matrix4x4 value)
        {
            this.matrixValue = value;
        }

        public float GetFloat()
        {
            return floatValue;
        }

        public void SetFloat(float value)
        {
            this.floatValue = value;
        }

        public Color GetColor()
        {
            return colorValue;
        }

        public void SetColor(Color value)
        {
            this.colorValue = value;
        }

        public Vector4 GetVector()
        {
            return vectorValue;
        }

        public void SetVector(Vector4 value)
        {
            this.vectorValue = value;
        }
    }

    public RendererWrapper RendererWrapper;

    public MaterialDefinition MaterialDefinition;

    public Material MaterialInstance;

    /// <summary>
    /// Keyed by the IDs that MaterialDefinition.InitDictionaries computed; custom definitions still
    /// at -1 would collide, and Add would throw.
    /// </summary>
    protected Dictionary<int, CustomMaterialProperty> customMaterialProperties = new Dictionary<int, CustomMaterialProperty>();

    public MaterialWrapper(RendererWrapper rendererWrapper)
    {
        RendererWrapper = rendererWrapper;
    }

    /// <summary>
    /// Until the first write, reads see the shared material's values.
    /// </summary>
    public Material GetCurrentMaterial()
    {
        if (MaterialInstance == null)
        {
            return MaterialDefinition.Material;
        }
        return MaterialInstance;
    }

    public bool IsDefault
    {
        get
        {
            return (MaterialInstance == null);
        }
    }

    /// <summary>
    /// When GetDefinition returns null, the wrapper keeps its previous definition.
    /// </summary>
    public void SetMaterial(Material material)
    {
        MaterialDefinition def = MaterialDefinitions.Instance.GetDefinition(material);
        if (def != null)
        {
            Init(def);
        }
    }

    /// <summary>
    /// Rebuilds the custom table from the definition and restores defaults, then drops any private
    /// copy.
    /// </summary>
    public void Init(MaterialDefinition materialDefinition)
    {
        MaterialDefinition = materialDefinition;

        customMaterialProperties.Clear();
        var customProperties = materialDefinition.GetCustomProperties();
        for (int i = 0; i < customProperties.Count; i++)
        {
            customMaterialProperties.Add(customProperties[i].ID, new CustomMaterialProperty(customProperties[i]));
        }
        ResetCustomProperties();
        Reset();
    }

    /// <summary>
    /// Does nothing while no copy exists. Otherwise it destroys the copy (allowing asset
    /// destruction), flags the renderer wrapper to update, and restores custom defaults.
    /// </summary>
    public void Reset()
    {
        if (!IsDefault)
        {
            if (MaterialInstance != null)
            {
                Material.DestroyImmediate(MaterialInstance, true);
                MaterialInstance = null;
                RendererWrapper.RequiresUpdate = true;
            }
            ResetCustomProperties();
        }
    }

    protected void ResetCustomProperties()
    {
        foreach (KeyValuePair<int, CustomMaterialProperty> kvp in customMaterialProperties)
        {
            kvp.Value.ResetToDefault();
        }
    }

    /// <summary>
    /// The class is not a MonoBehaviour, so Unity never calls this; its owner must.
    /// </summary>
    public void OnDestroy()
    {
        if (MaterialInstance != null)
        {
            Material.DestroyImmediate(MaterialInstance, true);
            MaterialInstance = null;
        }
    }

    /// <summary>
    /// The copy starts from the shared material's current values, and RequiresUpdate tells the
    /// renderer wrapper to pick it up.
    /// </summary>
    protected Material GetMaterialInstance()
    {
        if (MaterialInstance == null)
        {
            MaterialInstance = new Material(MaterialDefinition.Material);
            MaterialInstance.name += " (MW Instance)";
            RendererWrapper.RequiresUpdate = true;
        }
        return MaterialInstance;
    }

    /// <summary>
    /// An unknown name yields ID -1, which goes straight to the material lookup.
    /// </summary>
    public float GetFloat(string propertyName)
    {
        return GetFloat(MaterialDefinition.GetPropertyID(propertyName));
    }

    public float GetFloat(int propertyID)
    {
        if (customMaterialProperties.ContainsKey(propertyID))
        {
            return customMaterialProperties[propertyID].GetFloat();
        }
        return GetCurrentMaterial().GetFloat(propertyID);
    }

    public void SetFloat(string propertyName, float value)
    {
        SetFloat(MaterialDefinition.GetPropertyID(propertyName), value);
    }

    /// <summary>
    /// Custom values are also written to the copy, so the first write to any property creates a
    /// private material.
    /// </summary>
    public void SetFloat(int propertyID, float value)
    {
        if (customMaterialProperties.ContainsKey(propertyID))
        {
            customMaterialProperties[propertyID].SetFloat(value);
        }
        GetMaterialInstance().SetFloat(propertyID, value);

    }



    public Color GetColor(string propertyName)
    {
        return GetColor(MaterialDefinition.GetPropertyID(propertyName));
    }

    public Color GetColor(int propertyID)
    {
        if (customMaterialProperties.ContainsKey(propertyID))
        {
            return customMaterialProperties[propertyID].GetColor();
        }
        return GetCurrentMaterial().GetColor(propertyID);
    }

    public void SetColor(string propertyName, Color value)
    {
        SetColor(MaterialDefinition.GetPropertyID(propertyName), value);
    }

    public void SetColor(int propertyID, Color value)
    {
        if (customMaterialProperties.ContainsKey(propertyID))
        {
            customMaterialProperties[propertyID].SetColor(value);
        }
        GetMaterialInstance().SetColor(propertyID, value);
    }



    public Vector4 GetVector(string propertyName)
    {
        return GetVector(MaterialDefinition.GetPropertyID(propertyName));
    }

    public Vector4 GetVector(int propertyID)
    {
        if (customMaterialProperties.ContainsKey(propertyID))
        {
            return customMaterialProperties[propertyID].GetVector();
        }
        return GetCurrentMaterial().GetVector(propertyID);
    }

    public void SetVector(string propertyName, Vector4 value)
    {
        SetVector(MaterialDefinition.GetPropertyID(propertyName), value);
    }

    public void SetVector(int propertyID, Vector4 value)
    {
        if (customMaterialProperties.ContainsKey(propertyID))
        {
            customMaterialProperties[propertyID].SetVector(value);
        }
        GetMaterialInstance().SetVector(propertyID, value);
    }



    /// <summary>
    /// Textures bypass the custom table and are read from and written to the material alone.
    /// </summary>
    public Texture GetTexture(string propertyName)
    {
        return GetCurrentMaterial().GetTexture(MaterialDefinition.GetPropertyID(propertyName));
    }

    public Texture GetTexture(int propertyID)
    {
        return GetCurrentMaterial().GetTexture(propertyID);
    }

    public void SetTexture(string propertyName, Texture value)
    {
        SetTexture(MaterialDefinition.GetPropertyID(propertyName), value);
    }

    public void SetTexture(int propertyID, Texture value)
    {
        GetMaterialInstance().SetTexture(propertyID, value);
    }



    public Matrix4x4 GetMatrix(string propertyName)
    {
        return GetMatrix(MaterialDefinition.GetPropertyID(propertyName));
    }

    public Matrix4x4 GetMatrix(int propertyID)
    {
        if (customMaterialProperties.ContainsKey(propertyID))
        {
            return customMaterialProperties[propertyID].GetMatrix();
        }
        return GetCurrentMaterial().GetMatrix(propertyID);
    }

    public void SetMatrix(string propertyName, Matrix4x4 value)
    {
        SetMatrix(MaterialDefinition.GetPropertyID(propertyName), value);
    }

    public void SetMatrix(int propertyID, Matrix4x4 value)
    {
        if (customMaterialProperties.ContainsKey(propertyID))
        {
            customMaterialProperties[propertyID].SetMatrix(value);
        }
        GetMaterialInstance().SetMatrix(propertyID, value);
    }
}
