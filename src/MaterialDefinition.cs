/*
 * A serializable description of one material: its shader property definitions and custom ones,
 * each with a typed default, plus name-to-ID and ID-to-index lookups. Unity does not serialize the
 * Dictionary fields, so Init must run before any lookup. The flat index numbers Properties first
 * and then CustomProperties, and GetProperty(int) decodes it the same way. Custom definitions are
 * never read back from a material.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class MaterialDefinition
{
    /// <summary>
    /// Holds a slot for every property type, and Type picks which slot Get and Set use. The other
    /// slots keep their initializers, so for example the colour stays magenta in a Float value.
    /// </summary>
    [Serializable]
    public class DefaultValue
    {
        [SerializeField]
        public MaterialPropertyType Type;
        [SerializeField]
        private float floatValue;
        [SerializeField]
        private Texture textureValue;
        [SerializeField]
        private Color colorValue = Color.magenta;
        [SerializeField]
        private Vector4 vectorValue = Vector4.zero;
        [SerializeField]
        private Matrix4x4 matrixValue = Matrix4x4.identity;

        public DefaultValue(MaterialPropertyType type)
        {
            this.Type = type;
        }

        public float GetFloat()
        {
            return floatValue;
        }

        public Color GetColor()
        {
            return colorValue;
        }

        public Vector4 GetVector()
        {
            return vectorValue;
        }

        public Texture GetTexture()
        {
            return textureValue;
        }

        public Matrix4x4 GetMatrix()
        {
            return matrixValue;
        }

        /// <summary>
        /// Returns the active slot boxed; Undefined falls through to null.
        /// </summary>
        public object Get()
        {
            switch (Type)
            {
                case MaterialPropertyType.Float:
                    return floatValue;
                case MaterialPropertyType.Color:
                    return colorValue;
                case MaterialPropertyType.Vector:
                    return vectorValue;
                case MaterialPropertyType.Texture:
                    return textureValue;
                case MaterialPropertyType.Matrix:
                    return matrixValue;
            }
            return null;
        }

        /// <summary>
        /// A null value stores the per-type fallback: 0, black, the zero vector, null or identity.
        /// A value whose runtime type differs from Type, such as a boxed double for Float, throws
        /// InvalidCastException. Undefined changes nothing.
        /// </summary>
        public void Set(object value)
        {
            switch (Type)
            {
                case MaterialPropertyType.Float:
                    floatValue = value != null ? (float)value : 0f;
                    break;
                case MaterialPropertyType.Color:
                    colorValue = value != null ? (Color)value : Color.black;
                    break;
                case MaterialPropertyType.Vector:
                    vectorValue = value != null ? (Vector4)value : Vector4.zero;
                    break;
                case MaterialPropertyType.Texture:
                    textureValue = value != null ? (Texture)value : null;
                    break;
                case MaterialPropertyType.Matrix:
                    matrixValue = value != null ? (Matrix4x4)value : Matrix4x4.identity;
                    break;
            }
        }
    }

    /// <summary>
    /// Undefined is the zero value, so a freshly serialized definition starts untyped.
    /// </summary>
    public enum MaterialPropertyType
    {
        Undefined,
        Float,
        Color,
        Vector,
        Texture,
        Matrix
    }

    /// <summary>
    /// ID stays -1 until the constructor or MaterialDefinition.InitDictionaries computes it from
    /// Name.
    /// </summary>
    [Serializable]
    public class MaterialPropertyDefinition
    {
        public MaterialPropertyType Type;
        public string Name = string.Empty;
        public int ID = -1;
        public DefaultValue DefaultValue;
        public bool Retrivable = true;

        /// <summary>
        /// Used when the definition is deserialized; ID remains -1 here.
        /// </summary>
        public MaterialPropertyDefinition()
        {

        }

        /// <summary>
        /// Without a default value, Set(null) leaves the fallback, so a Color property starts black
        /// instead of the field's magenta.
        /// </summary>
        public MaterialPropertyDefinition(MaterialPropertyType type, string name, object defaultValue = null, bool retrivable = true)
        {
            Type = type;
            Name = name;
            ID = Shader.PropertyToID(name);
            DefaultValue = new DefaultValue(type);
            DefaultValue.Set(defaultValue);
            Retrivable = retrivable;
        }

        /// <summary>
        /// Copies the material's current value into DefaultValue, but only when Retrivable; a
        /// texture slot with nothing assigned stores null.
        /// </summary>
        public void RetriveValue(Material material)
        {
            if (Retrivable)
            {
                switch (Type)
                {
                    case MaterialPropertyType.Float:
                        DefaultValue.Set(material.GetFloat(ID));
                        break;
                    case MaterialPropertyType.Color:
                        DefaultValue.Set(material.GetColor(ID));
                        break;
                    case MaterialPropertyType.Vector:
                        DefaultValue.Set(material.GetVector(ID));
                        break;
                    case MaterialPropertyType.Texture:
                        DefaultValue.Set(material.GetTexture(ID));
                        break;
                    case MaterialPropertyType.Matrix:
                        DefaultValue.Set(material.GetMatrix(ID));
                        break;
                }
            }
        }

        /// <summary>
        /// v1 and v2 must be boxed values of Type. Unity's Lerp functions clamp t to 0..1. Textures
        /// cannot blend, so v1 is returned for any t. Matrices blend column by column, e.g. at t =
        /// 0.5 between identity and zero the diagonal is 0.5. Undefined returns null.
        /// </summary>
        public object Lerp(object v1, object v2, float t)
        {
            switch (Type)
            {
                case MaterialPropertyType.Float:
                    return Mathf.Lerp((float)v1, (float)v2, t);
                case MaterialPropertyType.Color:
                    return Color.Lerp((Color)v1, (Color)v2, t);
                case MaterialPropertyType.Vector:
                    return Vector4.Lerp((Vector4)v1, (Vector4)v2, t);
                case MaterialPropertyType.Texture:
                    return v1;
                case MaterialPropertyType.Matrix:
                    Matrix4x4 lerpedMatrix = new Matrix4x4();
                    Matrix4x4 matrix1 = (Matrix4x4)v1;
                    Matrix4x4 matrix2 = (Matrix4x4)v2;

                    lerpedMatrix.SetColumn(0, Vector4.Lerp(matrix1.GetColumn(0), matrix2.GetColumn(0), t));
                    lerpedMatrix.SetColumn(1, Vector4.Lerp(matrix1.GetColumn(1), matrix2.GetColumn(1), t));
                    lerpedMatrix.SetColumn(2, Vector4.Lerp(matrix1.GetColumn(2), matrix2.GetColumn(2), t));
                    lerpedMatrix.SetColumn(3, Vector4.Lerp(matrix1.GetColumn(3), matrix2.GetColumn(3), t));
                    return lerpedMatrix;
            }
            return null;
        }
    }

    /// <summary>
    /// Custom properties are never read from a material; their defaults come only from serialized
    /// or assigned values.
    /// </summary>
    [Serializable]
    public class CustomMaterialPropertyDefinition : MaterialPropertyDefinition
    {
        public CustomMaterialPropertyDefinition()
        {
            Retrivable = false;
        }
    }

    public Material Material;
    [SerializeField]
    protected List<MaterialPropertyDefinition> Properties = new List<MaterialPropertyDefinition>();
    [SerializeField]
    protected List<CustomMaterialPropertyDefinition> CustomProperties = new List<CustomMaterialPropertyDefinition>();

    /// <summary>
    /// -1 unless assigned; MaterialDefinitions.GetDefinition sets it to the definition's position
    /// when creating one.
    /// </summary>
    public int ID = -1;

    /// <summary>
    /// Filled only by InitDictionaries; both maps are empty after deserialization.
    /// </summary>
    protected Dictionary<String, int> nameToID = new Dictionary<string, int>();
    protected Dictionary<int, int> idToPropertyIndex = new Dictionary<int, int>();

    /// <summary>
    /// Flat index example with 3 properties and 2 custom: index 4 gives CustomProperties[1], index
    /// 5 gives null. A negative index passes the first test and throws.
    /// </summary>
    public MaterialPropertyDefinition GetProperty(int index)
    {
        MaterialPropertyDefinition def = null;
        if (index < Properties.Count)
        {
            def = Properties[index];
        }
        else if (index < (Properties.Count + CustomProperties.Count))
        {
            def = CustomProperties[index - Properties.Count];
        }
        return def;
    }

    public int GetPropertiesCount()
    {
        return Properties.Count + CustomProperties.Count;
    }

    public void Init()
    {
        InitDictionaries();
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate name or ID, so names must be unique across both lists
    /// and this may run once per instance.
    /// </summary>
    protected void InitDictionaries()
    {
        int propertyIndex = 0;
        for (int i = 0; i < Properties.Count; i++)
        {
            MaterialPropertyDefinition property = Properties[i];
            property.ID = Shader.PropertyToID(property.Name);
            nameToID.Add(property.Name, property.ID);
            idToPropertyIndex.Add(property.ID, propertyIndex);
            propertyIndex++;
        }

        for (int i = 0; i < CustomProperties.Count; i++)
        {
            MaterialPropertyDefinition property = CustomProperties[i];
            property.ID = Shader.PropertyToID(property.Name);
            nameToID.Add(property.Name, property.ID);
            idToPropertyIndex.Add(property.ID, propertyIndex);
            propertyIndex++;
        }
    }

    /// <summary>
    /// Returns -1 for a name that Init never registered.
    /// </summary>
    public int GetPropertyIndex(string propertyName)
    {
        int index = -1;
        if (nameToID.ContainsKey(propertyName))
        {
            index = GetPropertyIndex(nameToID[propertyName]);
        }
        return index;
    }

    public int GetPropertyIndex(int propertyID)
    {
        int index = -1;
        if (idToPropertyIndex.ContainsKey(propertyID))
        {
            index = idToPropertyIndex[propertyID];
        }
        return index;
    }

    /// <summary>
    /// Goes from name to shader ID to flat index; an unknown name gives null.
    /// </summary>
    public MaterialPropertyDefinition GetProperty(string propertyName)
    {
        int id = GetPropertyID(propertyName);
        if (id != -1)
        {
            return GetProperty(idToPropertyIndex[id]);
        }
        return null;
    }

    /// <summary>
    /// Unknown names give -1, and MaterialWrapper passes that straight on to material calls.
    /// </summary>
    public int GetPropertyID(string propertyName)
    {
        if (nameToID.ContainsKey(propertyName))
        {
            return nameToID[propertyName];
        }
        else return -1;
    }

    /// <summary>
    /// Returns the live list, so changes made by callers alter this definition.
    /// </summary>
    public List<CustomMaterialPropertyDefinition> GetCustomProperties()
    {
        return CustomProperties;
    }
}
