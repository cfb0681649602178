using UnityEngine;

// Hands the level's local fog strength to the shaders.
[ExecuteInEditMode]
public class SetLocalAmbient : MonoBehaviour
{
	public static SetLocalAmbient Instance;

	public float LocalFogPower = 1f;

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
		Shader.SetGlobalFloat("_LocalFogPower", LocalFogPower);
	}
}
