/*
 * Scales a pinned object along z to stretch a trail behind a moving bullet. While pinned, each
 * frame adds the distance moved to currentLength, capped at maxLength. After Unpin detaches it, it
 * either shrinks at at least 15 units per second or counts fade down, then returns itself to the
 * PoolerScript pool. reStart resets the state for reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrailSimpleStretch : MonoBehaviour, IPoolable {
	public List<Renderer> renderers = new List<Renderer>();
	public float maxLength = 2.1f;
	public float currentLength;
	public float width = 0.015f;
	public float speed = 1.0f;
	public float distanceFromBullet = 0.021f;
	public bool useOtherFadingMode;
	public float OtherFadingModeTime = 2f;
	private float fade;
	public bool unpinned;
	Vector3 lastPosition = Vector3.zero;

	void Update () {
		for (int i = 0; i < renderers.Count; i++) {
			renderers[i].enabled = ((!useOtherFadingMode) ? ((currentLength > 0.001f)) : false);
		}			
		float dt = 0;
		if (!unpinned) {
			dt = (transform.position - lastPosition).magnitude;	
			// Per-frame moves over 1 unit are kept and reused as the shrink rate after unpinning.
			if (dt > 1) {
				speed = dt;
			}
		} else {
			if (!useOtherFadingMode) {
				// With speed 20 at 60 fps, the trail loses about 0.33 per frame.
				dt -= Mathf.Max (speed, 15.0f) * Time.deltaTime; // keep trail's speed up till the very end.....
			} else {
				fade -= Time.deltaTime;
				if (fade < 0f) {
					PoolerScript.Instance.PoolObject(base.gameObject);
					return;
				}
			}
		}

		if (!unpinned) {
			transform.localPosition = -Vector3.forward * distanceFromBullet;
			lastPosition = transform.position;
		}

		currentLength += dt;

		if (currentLength > maxLength) {
			currentLength = maxLength;
		} else {
			// reStart's -0.5 clamps to 0 while pinned, but an unpinned trail that reaches zero
			// goes back to the pool.
			if(currentLength<0) {
				currentLength = 0;
				if (unpinned) {
					PoolerScript.Instance.PoolObject (base.gameObject);
					return;
				}
			}
		}

		// In the default mode fade stays at OtherFadingModeTime, so a is 1. In the other mode,
		// width falls linearly to zero, and epsilon keeps every scale axis above zero.
		float a = fade / OtherFadingModeTime;
		float epsilon = 0.00001f;
		transform.localScale = new Vector3(Mathf.Max(width * a,epsilon), Mathf.Max(width * a,epsilon), Mathf.Max(currentLength,epsilon));
	}
	
	public void Unpin() {
		if (!unpinned) {
			transform.parent = Folders.Trails;
			transform.position = lastPosition;
			unpinned = true;
		}
	}

	public void reStart() {
		speed = 1;
		currentLength = -0.5f;
		gameObject.transform.localScale = Vector3.zero;
		lastPosition = transform.position;
		unpinned = false;
		fade = OtherFadingModeTime;
		for (int i = 0; i < renderers.Count; i++) {
			renderers[i].enabled = false;
		}
	}

	public void OnPoolEnter() {
		
	}

	public void OnPoolExit() {
		
	}

	public bool IsReady() {
		return true;
	}
}
