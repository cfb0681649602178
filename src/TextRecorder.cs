using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Records the terminal's colours frame by frame while enabled and recording, and writes them as a
/// JSON list of TextFrames (the form the recorded-text players load) to a file named after the
/// recording in the persistent data folder.
/// </summary>
public class TextRecorder : MonoBehaviour
{
    private string fileName = "recordedText";
    private bool recording;
    private List<TextFrame> frames = new List<TextFrame>();

    public void SetFileName(string name)
    {
        fileName = name;
    }

    public void StartRecording()
    {
        frames.Clear();
        recording = true;
    }

    /// <summary>
    /// Writes nothing when no recording runs, so a second call leaves the file as it is.
    /// </summary>
    public void EndRecording()
    {
        if (!recording)
        {
            return;
        }
        recording = false;
        File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName + ".txt"), JsonConvert.SerializeObject(frames));
    }

    /// <summary>
    /// Runs after the terminal has drawn this frame.
    /// </summary>
    void LateUpdate()
    {
        if (recording && SHGUI.current != null)
        {
            TextFrame frame = new TextFrame();
            frame.color = new string(SHGUI.current.color);
            frames.Add(frame);
        }
    }
}
