/*
 * Holds one material property's value together with its material index and property ID, taken from
 * a RendererWrapper recordable property, and tests whether the wrapper's current value still
 * matches. The float subclass reads and compares through GetFloat.
 */
namespace SHReplays
{
	public abstract class SHMaterialPropertyValue
	{
		public int MaterialIndex;
		public int PropertyID;

		public SHMaterialPropertyValue()
		{
			// -1 marks an index and ID that no Init has set yet.
			MaterialIndex = -1;
			PropertyID = -1;
		}

		/// <summary>
		/// Copies only the index and ID; value fields belong to subclasses.
		/// </summary>
		public SHMaterialPropertyValue(SHMaterialPropertyValue materialPropertyValue)
		{
			MaterialIndex = materialPropertyValue.MaterialIndex;
			PropertyID = materialPropertyValue.PropertyID;
		}

		public virtual void Init(RendererWrapper rendererWrapper, RendererWrapper.RecordableProperty recordableProperty)
		{
			MaterialIndex = recordableProperty.MaterialIndex;
			PropertyID = recordableProperty.ID;
		}

		public abstract bool IsEqual(RendererWrapper rendererWrapper, RendererWrapper.RecordableProperty recordableProperty);
	}

	public class SHMaterialFloatPropertyValue : SHMaterialPropertyValue
	{
		public float Value;

		public SHMaterialFloatPropertyValue()
		{
		}

		public override void Init(RendererWrapper rendererWrapper, RendererWrapper.RecordableProperty recordableProperty)
		{
			Value = rendererWrapper.GetFloat(ref recordableProperty);
		}

		public override bool IsEqual(RendererWrapper rendererWrapper, RendererWrapper.RecordableProperty recordableProperty)
		{
			// float.Equals is exact and, unlike ==, treats NaN as equal to NaN.
			return Value.Equals(rendererWrapper.GetFloat(ref recordableProperty));
		}
	}
}
