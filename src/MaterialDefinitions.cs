/*
 * A serialization surrogate stores a LayerMask as its int value under "v". MaterialDefinitions is
 * a scene singleton mapping each Material to its definition: Awake sets Instance, initialises
 * every definition, then builds the map. GetDefinition creates missing definitions on demand
 * unless IgnoreNoMaterialDefinitionError is set.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>
/// SetObjectData edits an unboxed copy and returns it boxed anew, so callers must use the returned
/// object.
/// </summary>
sealed class LayerMaskSerializationSurrogate : ISerializationSurrogate
{
    // Method called to serialize a LayerMask object
    public void GetObjectData(System.Object obj,
                              SerializationInfo info, StreamingContext context)
    {

        LayerMask v3 = (LayerMask)obj;
        info.AddValue("v", v3.value);

    }

    // Method called to deserialize a LayerMask object
    public System.Object SetObjectData(System.Object obj,
                                       SerializationInfo info, StreamingContext context,
                                       ISurrogateSelector selector)
    {

        LayerMask v3 = (LayerMask)obj;
        v3.value = (int)info.GetValue("v", typeof(int));
        obj = v3;
        return obj;
    }
}


public class MaterialDefinitions : MonoBehaviour
{
    public static MaterialDefinitions Instance = null;

    public bool IgnoreNoMaterialDefinitionError = false;

    public List<Material> Materials = new List<Material>();

    public List<MaterialDefinition> Definitions = new List<MaterialDefinition>();

    protected Dictionary<Material, MaterialDefinition> materialToDefinition = new Dictionary<Material, MaterialDefinition>();

    public void Awake()
    {
        Instance = this;
        Init();
    }

    public void Init()
    {
        foreach (MaterialDefinition def in Definitions)
        {
            def.Init();
        }
        InitDictionary();
    }

    public void InitDictionary()
    {
        materialToDefinition.Clear();
        foreach (MaterialDefinition def in Definitions)
        {
            // Add throws when two definitions name the same Material.
            materialToDefinition.Add(def.Material, def);
        }
    }

    /// <summary>
    /// With the flag set, an unknown material returns null. Otherwise an empty definition is
    /// appended, initialised and mapped; with 4 existing definitions its ID is 4.
    /// </summary>
    public MaterialDefinition GetDefinition(Material material)
    {
        MaterialDefinition def = null;
        if (materialToDefinition.ContainsKey(material))
        {
            def = materialToDefinition[material];
        }
        if (!IgnoreNoMaterialDefinitionError && def == null)
        {
            def = new MaterialDefinition();
            def.ID = Definitions.Count;
            Definitions.Add(def);
            def.Material = material;
            def.Init();
            materialToDefinition.Add(material, def);
        }
        return def;
    }
}
