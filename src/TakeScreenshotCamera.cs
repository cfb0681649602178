/*
 * Renders this object's camera several times while turning a named directional light, averages the
 * renders into one image and saves it as a PNG in a Screenshots folder under the working
 * directory. Each pass rotates the light 10 degrees about its own forward axis, renders into a
 * temporary RenderTexture, reads it back and blends it into a running mean; each pass's image can
 * be saved as well.
 */
using System;
using System.IO;
using UnityEngine;

public class TakeScreenshotCamera : MonoBehaviour
{

    public void take(int width, int height, int itterations, bool saveComponents)
    {
        Camera camera = gameObject.GetComponent<Camera>();
        // Starts as an all-black accumulator; the first pass replaces it fully, so the black never
        // shows in the result.
        Texture2D tex = new Texture2D(width, height);
        //fill the texture 
        for (var x = 0; x < width; x++)
        {
            for (var y = 0; y < height; y++)
            {
                Color pixel = tex.GetPixel(x, y);
                tex.SetPixel(x, y, Color.black);
            }
        }

        tex.Apply();

        // GameObject.Find matches the exact name, so a light with this name must exist in the
        // scene.
        GameObject lightGameObject = GameObject.Find("Directional light rt");
        Quaternion originRotation = lightGameObject.transform.rotation;

        if (!Directory.Exists("Screenshots"))
        {
            Directory.CreateDirectory("Screenshots");
        }

        for (int i = 0; i < itterations; i++)
        {
            // The light turns before each render, so n passes cover 10, 20 up to 10n degrees and
            // the starting angle itself is not rendered.
            lightGameObject.transform.RotateAround(lightGameObject.transform.position, lightGameObject.transform.forward, 10);

            //render the user's screen to a RenderTexture
            RenderTexture rt = new RenderTexture(width, height, 24);
            // ReadPixels copies from the active render texture, so rt has to be active while the
            // camera renders and while pixels are read.
            RenderTexture.active = rt;
            camera.targetTexture = rt;
            camera.Render();
            Texture2D imageOverview = new Texture2D(width, height);
            imageOverview.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            imageOverview.Apply();

            //fill the texture 
            for (var x = 0; x < width; x++)
            {
                for (var y = 0; y < height; y++)
                {
                    Color originPixel = tex.GetPixel(x, y);
                    Color pixel = imageOverview.GetPixel(x, y);
                    // Weight 1/(i+1) keeps an equal-weight running mean: pass 0 takes the new
                    // render whole, pass 1 takes half of each, pass 2 takes one third new and two
                    // thirds of the earlier mean.
                    var mixing = 1f / (i + 1);
                    pixel = pixel * mixing + originPixel * (1 - mixing);

                    tex.SetPixel(x, y, pixel);
                }
            }

            tex.Apply();

            // Both targets are cleared before rt is destroyed so neither refers to a destroyed
            // texture.
            RenderTexture.active = null;
            camera.targetTexture = null;
            DestroyImmediate(rt);


            if (saveComponents)
            {
                byte[] bytes = imageOverview.EncodeToPNG();
                var newScreenShotPath = Path.GetFullPath(".") + "/Screenshots/";
                // Slashes and colons in the date text are replaced because they are not allowed in
                // file names; the pass index keeps names distinct within one call.
                string filename = "ScreenShot-" + DateTime.Now.ToString().Replace("/", "-").Replace(":", "-") + "_" + i + ".png";
                System.IO.File.WriteAllBytes(newScreenShotPath + filename, bytes);
            }
        }

        byte[] bytes1 = tex.EncodeToPNG();
        var newScreenShotPath1 = Path.GetFullPath(".") + "/Screenshots/";
        string filename1 = "ScreenShot " + DateTime.Now.ToString().Replace("/", "-").Replace(":", "-") + "_FINAL" + ".png";
        System.IO.File.WriteAllBytes(newScreenShotPath1 + filename1, bytes1);
        Debug.Log("Saved " + filename1);

        Debug.Log("Width: " + width + ", Height: " + height);
    }
}
