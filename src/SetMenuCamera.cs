using UnityEngine;

public class SetMenuCamera : MonoBehaviour
{
    public Component ComponentUsingMenuTexture;

    // Use this for initialization
    void Start()
    {
        // Only a Canvas is handled; other components are left as they are. This needs an active
        // object named UICamera with a Camera.
        if (ComponentUsingMenuTexture is Canvas)
        {
            (ComponentUsingMenuTexture as Canvas).worldCamera = GameObject.Find("UICamera").GetComponent<Camera>();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
