/*
 * Deactivates its GameObject once GlobalShaderValueControl reports disconnect. It keeps retrying
 * the singleton lookup each frame until the instance exists. Update stops once the object is
 * inactive, so nothing here turns it back on.
 */
using UnityEngine;

public class HideInDisconnect : MonoBehaviour
{
    GlobalShaderValueControl gsvc;

    void Start()
    {

    }

    void Awake()
    {
        gsvc = GlobalShaderValueControl.Instance;
    }

    void Update()
    {
        if (gsvc != null)
        {
            if (gsvc.GlobalIsDisconnect)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            gsvc = GlobalShaderValueControl.Instance;
        }
    }
}
