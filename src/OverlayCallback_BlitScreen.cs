/*
 * Overlay callback whose OnStart loads a texture and a material from Resources. Timing comes from
 * the base Update.
 */
using UnityEngine;

public class OverlayCallback_BlitScreen : OverlayCallback
{
	private Texture tex;

	private Material mat;

	public override void Update()
	{
		base.Update();
	}

	private void OnGUI()
	{
	}

	public override void OnStart()
	{
		tex = Resources.Load("Materials/Textures/A Gray Day_left") as Texture;
		mat = Resources.Load("Materials/testDecal") as Material;
	}
}
