/*
 * Collects debug text from anywhere through static writers and shows it in a GUIText. Each Update
 * copies the buffer into the frame and empties it, so the frame shows only what was written since
 * the previous Update. Outside debug builds the writers return at once and the frame is blanked
 * and disabled in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class DebugText : MonoBehaviour {

    /// <summary>
    /// Shared by all instances and created in Start, so WriteLine and WriteFloat skip writing while
    /// it is still null.
    /// </summary>
    static StringBuilder text;
    public GUIText textFrame;

    void Start () {
        text = new StringBuilder();

        if (Debug.isDebugBuild == false) {
            textFrame.text = string.Empty;
            textFrame.enabled = false;
        }

	}
	
	void Update () {

        if (Debug.isDebugBuild == true && MainDebug.isDebugActive == true) {
            textFrame.text = text.ToString();
            // Emptying the buffer after each copy keeps lines from piling up across frames.
            text.Remove(0, text.Length);
        }
	}


    public static void Write(object msg) {
        if (Debug.isDebugBuild == false) {
            return;
        }
        text.Append(msg.ToString());
    }

    public static void WriteLine(object msg) {
        if (Debug.isDebugBuild == false) {
            return;
        }
        if (text != null) {
            text.AppendLine(msg.ToString());
        }
    }

    public static void WriteFloat(string key, float val) {
        if (Debug.isDebugBuild == false) {
            return;
        }
        if (text == null) {
            return;
        }
        text.Append(key);
        text.Append(": ");
        text.AppendLine(val.ToString());
    }

    public static void WriteSliderZeroOne(string key, float val) {
    }

    public static void WriteSliderRange(string key, float val, float min, float max) {
        WriteFloat(key, val);
    }
}
