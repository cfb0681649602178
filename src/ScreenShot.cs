/*
 * Saves a screenshot on a key press: J saves one at the screen's own size, and ] saves one at
 * three times that size into a separate folder. Each file name joins a timestamp with a random
 * number from 0 to 9999, so two shots in one second rarely share a name.
 */
using UnityEngine;
using System;

public class ScreenShot : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown("j"))
        {
            string randomintfilename = UnityEngine.Random.Range(0, 10000).ToString();
            Application.CaptureScreenshot("Screenshots/SUPERSHOT-" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + "-(" + randomintfilename + ").png", 1);
            Debug.Log("Normal size screenshot saved!");

        }
        if (Input.GetKeyDown("]"))
        {
            string randomintfilename = UnityEngine.Random.Range(0, 10000).ToString();
            Application.CaptureScreenshot("Screenshots/fullsize/SUPERSHOT-" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + "-(" + randomintfilename + ").png", 3);
            Debug.Log("Supersampled screenshot saved!");
        }
    }
}
