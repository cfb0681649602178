using UnityEngine;

// Holds the values and textures that all shaders share and hands the values to them every frame.
public class GlobalShaderValueControl : MonoBehaviour
{
	public static GlobalShaderValueControl Instance;

	// The camera image that monitors in the level show.
	public RenderTexture GlobalMonitorTexture;
	public Texture GlobalCloudMap;
	// How far the black bars at the screen edges are pulled away.
	public float GlobalKaszetaX;
	public float GlobalKaszetaY;
	public bool GlobalIsDisconnect;

	public Material GoldenBulletMaterial;
	public Material GlassInsideMaterial;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		publicUpdate();
	}

	public void publicUpdate()
	{
		Shader.SetGlobalFloat("_KaszetaRemovalX", GlobalKaszetaX);
		Shader.SetGlobalFloat("_KaszetaRemovalY", GlobalKaszetaY);
		Shader.SetGlobalFloat("_GlobalIsDisconnect", GlobalIsDisconnect ? 1f : 0f);
		Shader.SetGlobalFloat("_Gamma", Settings.Instance.Gamma);
	}
}
