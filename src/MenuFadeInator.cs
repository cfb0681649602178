/*
 * Calls CameraManager's FadeIn with 0 on start, unless an ApproachingBase exists in the scene.
 */
using UnityEngine;

public class MenuFadeInator: MonoBehaviour {

    void Start () {
        var ApproachingStart = FindObjectOfType(typeof(ApproachingBase)) as ApproachingBase;
        if(ApproachingStart == null) {
            CameraManager.Instance.FadeIn(0);
        }
    }

}
