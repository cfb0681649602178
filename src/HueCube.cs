/*
 * Builds a unit cube on start and gives each shared-index group its own hue, spaced evenly around
 * the colour wheel. Every vertex index in a group gets that group's colour, then the colours are
 * written back and the mesh is refreshed.
 */
using UnityEngine;

public class HueCube : MonoBehaviour
{
    private pb_Object pb;

    private void Start()
    {
        pb = pb_Shape_Generator.CubeGenerator(Vector3.one);

        int shared = pb.sharedIndices.Length;
        Color[] colors = new Color[shared];

        for (int i = 0; i < shared; i++)
        {
            // Hue is i / shared * 360. With 8 groups the hues are 0, 45, ..., 315, so 360 is never
            // reached.
            colors[i] = HSVtoRGB(((float)i / (float)shared) * 360f, 1f, 1f);
        }

        Color[] mesh_colors = pb.colors;

        for (int i = 0; i < pb.sharedIndices.Length; i++)
        {
            foreach (int t in pb.sharedIndices[i].array)
                mesh_colors[t] = colors[i];
        }
        
        pb.SetColors(mesh_colors);
        pb.Refresh();
    }

    // Converts from HSV to RGB.
    // NOTE: Hue ([0-360])
    // - S: [0 - 1]
    // - V: [0 - 1]
    static Color HSVtoRGB(float h, float s, float v) {
        if (s == 0) {
            // If s is 0, then all colors will be the same anyway
            return new Color(v, v, v, 1);
        }

        // Example: h = 90 becomes 1.5, giving sector i = 1 and f = 0.5. With s = v = 1, p = 0 and
        // q = t = 0.5, so case 1 returns (0.5, 1, 0).
        h /= 60f; // sector 0 to 5
        int i = (int)Mathf.Floor(h);

        float f = h - i; // fractional part of h
        float p = v * (1 - s);
        float q = v * (1 - s * f);
        float t = v * (1 - s * (1 - f));

        float r, g, b;
        switch (i) {
            case 0: r = v; g = t; b = p; break;
            case 1: r = q; g = v; b = p; break;
            case 2: r = p; g = v; b = t; break;
            case 3: r = p; g = q; b = v; break;
            case 4: r = t; g = p; b = v; break;
            // The default case covers sector 5, hues from 300 up to 360.
            default: r = v; g = p; b = q; break;
        }

        return new Color(r, g, b, 1);
    }
}
