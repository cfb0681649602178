using UnityEngine;

public class MonitorScreenDistributor : MonoBehaviour
{
    private MeshRenderer renderer;

    public Texture textureOnScreen;
    public string distributorName;

    public int framesHorizontally = 1;
    public int framesVertically = 1;
    public int framesPerSecond = 24;
    public bool overrideScreenWithCamera;
    public float MaxDelay = -1.0f;

    private bool updateNextFrame = true; //to catch a oneframe deley on start from the distributor

    public bool WithSound = false;

    /// <summary>
    /// Each child gets its own random delay between 0 and MaxDelay, so the screens switch at
    /// different moments.
    /// </summary>
    protected void DistributeScreen()
    {
        MonitorScreenController[] children = gameObject.GetComponentsInChildren<MonitorScreenController>();
        foreach (var child in children)
        {
            child.Delay = Random.Range(0f, MaxDelay);
            child.setScreen(textureOnScreen, framesHorizontally, framesVertically, framesPerSecond, overrideScreenWithCamera);
            if (WithSound)
            {
                child.HasPlayedSoundAlready = false;
            }
        }

        updateNextFrame = false;
    }

    void OnEnable()
    {
        updateNextFrame = true;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is set on enable and cleared after distributing, so distribution runs once per enable.
        if (updateNextFrame)
        {
            updateNextFrame = false;
            DistributeScreen();
        }
    }
}
