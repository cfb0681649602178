/*
 * Blends a custom projection matrix on this object's material from one field of view to another.
 * On Start, HOTween moves CurrentFOV linearly toward TargetFOV over BlendTime, and each Update
 * rebuilds the matrix from CurrentFOV and the main camera's aspect and clip planes. When the tween
 * completes, End applies the final matrix and removes the component. Setup only changes the blend
 * if it runs before Start reads the fields.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class BlendMaterialFov : MonoBehaviour {
	private Matrix4x4 customProjection;

	public float CurrentFOV = 20f;
	public float TargetFOV = 60f;
	public float BlendTime = 1f;

	private void Start() {
		HOTween.To(this, BlendTime, new TweenParms()
			.Ease(EaseType.Linear)
			.Prop("CurrentFOV", TargetFOV)
			.OnComplete(End)
			.UpdateType(UpdateType.Update)
		);
	}

	public void Setup(float startFOV, float endFOV, float blendTime) {
		CurrentFOV = startFOV;
		TargetFOV = endFOV;
		BlendTime = blendTime;
	}

	private void Update() {
		SetMatrix(CurrentFOV);
	}

	public void End() {
		SetMatrix(TargetFOV);
		Destroy(this);
	}

	private void SetMatrix(float FOV) {
		if (SystemInfo.graphicsDeviceVersion.StartsWith("OpenGL")) {
			customProjection = Matrix4x4.Perspective(FOV, Camera.main.aspect, Camera.main.nearClipPlane,
				Camera.main.farClipPlane);
		} else {
			// Negating both the field of view and the aspect leaves the x scale positive but flips
			// the sign of the y scale.
			customProjection = Matrix4x4.Perspective(-FOV, -Camera.main.aspect, Camera.main.nearClipPlane,
				Camera.main.farClipPlane);
		}
		GetComponent<Renderer>().material.SetMatrix("_CustomProjectionMatrix", customProjection);
	}
}
