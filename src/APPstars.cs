/*
 * Draws a starfield of cells that each count a depth value down and, once it drops below zero,
 * play a ping and grow through a sequence of glyphs before vanishing. Redraw tops the list back up
 * to 100 every frame, so removed stars are replaced by new random ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class APPstars : SHGUIappbase {
    
    public List<Vector3> stars;

    public APPstars() : base("starry-night-app-by-3.14",true) {}

    public override void Redraw (int offx, int offy)
    {
        base.Redraw (offx, offy);

        // Nothing is created or advanced until the app is almost fully faded in.
        if (fade < 0.99f) return;
        if (stars == null) {
            stars = new List<Vector3>();
        }
        while (stars.Count < 100) {
            // z starts between 30 and 999 because integer Random.Range excludes its max; x and y
            // likewise skip the outermost columns and rows.
            stars.Add (new Vector3 (UnityEngine.Random.Range (1, SHGUI.current.resolutionX - 1), UnityEngine.Random.Range (1, SHGUI.current.resolutionY - 1), UnityEngine.Random.Range (30,1000)));
        }
        for (int j = 0; j < stars.Count; j++) {
            // Depth falls by 5 per unscaled second, so a star starting at z = 30 shows as a dot
            // for 6 seconds.
            stars [j] = new Vector3(stars[j].x, stars[j].y,stars[j].z - Time.unscaledDeltaTime * 5);
            if (stars [j].z > 0) {
                SHGUI.current.SetPixelFront ('.', (int)stars [j].x, (int)stars [j].y);
            }
            if (stars[j].z < 0) {
                // The first frame with z between -0.5 and 0 pings once; the extra 0.5 drop pushes
                // z below -0.5 so this branch cannot match again.
                if (stars [j].z > -0.5f) {
                    SHGUI.current.PlaySound (SHGUIsound.ping);
                    SHGUI.current.SetPixelFront ('*', (int)stars [j].x, (int)stars [j].y);
                    stars [j] = new Vector3(stars[j].x, stars[j].y,stars[j].z - 0.5f);
                }
            }
            // Later checks overwrite earlier ones, so the deepest threshold crossed picks the
            // glyph: at z = -1.7 the cell ends as '0'.
            if (stars [j].z < -0.5f) {
                SHGUI.current.SetPixelFront ('*', (int)stars [j].x, (int)stars [j].y);
            }
            if (stars [j].z < -1f) {
                SHGUI.current.SetPixelFront ('o', (int)stars [j].x, (int)stars [j].y);
            }
            if (stars [j].z < -1.5f) {
                SHGUI.current.SetPixelFront ('0', (int)stars [j].x, (int)stars [j].y);
            }
            if (stars [j].z < -2f) {
                SHGUI.current.SetPixelFront ('O', (int)stars [j].x, (int)stars [j].y);
            }
            if (stars [j].z < -2.5f) {
                SHGUI.current.SetPixelFront ('+', (int)stars [j].x, (int)stars [j].y);
            }
            if (stars [j].z < -3f) {
                SHGUI.current.SetPixelFront (' ', (int)stars [j].x, (int)stars [j].y);
            }
            if (stars [j].z < -4f) {
                // Stepping j back keeps the star that slides into index j from being skipped this
                // frame.
                stars.RemoveAt (j);
                j--;
            }
        }
    }
}
