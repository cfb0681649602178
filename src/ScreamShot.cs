/*
 * Takes a screenshot when the sound played by the attached AudioSource gets loud. Each frame
 * Update turns the mean absolute sample level into a loudness. A shot is taken only if that
 * loudness passes the threshold, more than half a second has passed since the last shot, and the
 * level has dropped below the threshold since then.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(AudioSource))]

public class ScreamShot : MonoBehaviour
{

    public float loudness = 0f;
    public float sensitivity = 100;
    public float screamThreshold = 70f;


    private float lastScreamShotTime;
    string device;

    bool didCalmDown = true;

    // Use this for initialization
    void Start()
    {

    }


    void Update()
    {
        // Sensitivity scales the mean sample level into the threshold's range; with the default
        // 100, a mean of 0.75 gives 75, which passes the default 70.
        loudness = GetAveragedVolume() * sensitivity;

        if (loudness > screamThreshold && Time.realtimeSinceStartup - lastScreamShotTime > 0.5f && didCalmDown)
        {
            CaptureScreenshot();
            lastScreamShotTime = Time.realtimeSinceStartup;
            didCalmDown = false;
        }

        if (loudness < screamThreshold)
        {
            didCalmDown = true;
        }
    }

    void CaptureScreenshot()
    {

        string randomintfilename = UnityEngine.Random.Range(0, 10000).ToString();

        Application.CaptureScreenshot("Screenshots/SUPERSHOT-" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + "-(" + randomintfilename + ").png");
        TextManager.DisplayQuick("SCREAMSHOT", 0.4f);
    }


    float GetAveragedVolume()
    {
        float[] outputData = new float[256];
        float sum = 0;
        
        GetComponent<AudioSource>().GetOutputData(outputData, 0);    //record what is happening in the game

        
        for (int i = 0; i < outputData.Length; i++)
        {
            float vol = outputData[i];
            sum += Mathf.Abs(vol);
        }


        // Divides by the buffer length, giving the mean absolute value of the 256 samples read
        // from channel 0.
        return sum / 256;             //return average volume
    }
}
