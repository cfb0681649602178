using UnityEngine;

[ExecuteInEditMode]
public class BlitRenderTexture : MonoBehaviour
{
	public Texture SrcTexture; // default reserved texture to Blit into the RenderTexture

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		// When SrcTexture is set, the camera image is replaced by it. ExecuteInEditMode makes this
		// apply in the editor too.
		if (SrcTexture != null)
		{
			Graphics.Blit (SrcTexture, destination); // relay default Texture
		}
		else
		{
			Graphics.Blit (source, destination); // relay source texture
		}
	}
}
