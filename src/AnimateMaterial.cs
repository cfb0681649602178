/*
 * Each frame writes animatedValue into a float property on this object's material. An
 * AnimateMaterialValue call selects that property by name and sets the starting value.
 */
using UnityEngine;

public class AnimateMaterial : MonoBehaviour {
	public float animatedValue = 0;
	int shaderField;
	Material m;
	// Use this for initialization
	void Start () {
	
		// Renderer.material gives this object its own material instance, so SetFloat changes only
		// this renderer.
		m = this.gameObject.GetComponent<Renderer>().material;
	
	}

	public void AnimateMaterialValue(float time, string f, float from, float to)
	{
		this.animatedValue = from;
		// The name is resolved to an ID once, so Update can set the property by integer.
		this.shaderField = Shader.PropertyToID(f);
	}

	public void AnimateMaterialValue(string f,float time1, float from1, float to1, float time2, float to2)
	{
		this.animatedValue = from1;
		this.shaderField = Shader.PropertyToID(f);
	}

	// Update is called once per frame
	void Update () {
		m.SetFloat(this.shaderField, this.animatedValue);
	}
}
