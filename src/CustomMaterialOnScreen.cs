using System.Collections.Generic;
using UnityEngine;

// Draws a material over the camera image. Its values are kept by name and handed to the material
// when set; components that prepare the material run just before it is drawn.
public class CustomMaterialOnScreen : MonoBehaviour
{
	public interface IPreambuable
	{
		void Preambule(CustomMaterialOnScreen cmos);
	}

	public class MaterialProperty
	{
		public string Name;
		Material material;
		object value;

		public MaterialProperty(string name, Material material, object value)
		{
			Name = name;
			this.material = material;
			this.value = value;
		}

		public object GetValue()
		{
			return value;
		}

		public void SetValue(object value)
		{
			this.value = value;
			if (value is float)
			{
				material.SetFloat(Name, (float)value);
			}
			else if (value is Color)
			{
				material.SetColor(Name, (Color)value);
			}
			else if (value == null || value is Texture)
			{
				material.SetTexture(Name, value as Texture);
			}
		}
	}

	[SerializeField]
	Material material;
	List<MaterialProperty> properties = new List<MaterialProperty>();

	public Material Material
	{
		get
		{
			if (material == null)
			{
				material = new Material((Shader)null);
			}
			return material;
		}
	}

	// A property not asked for before starts with the material's float of that name.
	public MaterialProperty GetMaterialProperty(string name)
	{
		MaterialProperty property = properties.Find(p => p.Name == name);
		if (property == null)
		{
			property = new MaterialProperty(name, Material, Material.GetFloat(name));
			properties.Add(property);
		}
		return property;
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		foreach (IPreambuable preambuable in GetComponents<IPreambuable>())
		{
			preambuable.Preambule(this);
		}
		Graphics.Blit(source, destination, Material);
	}
}
