/*
 * Sets the object active only while MainDebug.hideUI is false. After it is deactivated, its own
 * Update stops.
 */
using UnityEngine;

public class HideInPhotoMode : MonoBehaviour
{
    void Start()
    {
        gameObject.SetActive(!MainDebug.hideUI);
    }

    void Update()
    {
        gameObject.SetActive(!MainDebug.hideUI);
    }

    void onActivate()
    {
        gameObject.SetActive(!MainDebug.hideUI);
    }
}
