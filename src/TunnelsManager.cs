using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The recorded tunnel animations that the level transitions play, and how much of each recording
/// a transition shows: going in runs a recording forward from its Start to its End over Duration
/// seconds, going out runs it back. OverrideProgress lets a caller hold the tunnels at a given
/// progress instead.
/// </summary>
public class TunnelsManager
{
    private static TunnelsManager instance;
    private static List<TextFrame> recordedTunnelsSlow;
    private static List<TextFrame> recordedTunnelsPyramid;

    public bool OverrideProgress = false;
    public float OverrideProgressVelue = 0f;

    public float TunnelsLongStart = 0f;
    public float TunnelsLongEnd = 1f;
    public float TunnelsLongDuration = 3f;
    public AnimationCurve TunnelsLongCurve = null;

    public float TunnelsShortStart = 0f;
    public float TunnelsShortEnd = 1f;
    public float TunnelsShortDuration = 1.5f;
    public AnimationCurve TunnelsShortCurve = null;

    public float TunnelsOutLongStart = 1f;
    public float TunnelsOutLongEnd = 0f;
    public float TunnelsOutLongDuration = 3f;
    public AnimationCurve TunnelsOutLongCurve = null;

    public float TunnelsOutShortStart = 1f;
    public float TunnelsOutShortEnd = 0f;
    public float TunnelsOutShortDuration = 1.5f;
    public AnimationCurve TunnelsOutShortCurve = null;

    public static TunnelsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TunnelsManager();
            }
            return instance;
        }
    }

    public static List<TextFrame> RecordedTunnelsSlow
    {
        get
        {
            if (recordedTunnelsSlow == null)
            {
                recordedTunnelsSlow = LoadRecording("TunnelsSlow");
            }
            return recordedTunnelsSlow;
        }
    }

    public static List<TextFrame> RecordedTunnelsPyramid
    {
        get
        {
            if (recordedTunnelsPyramid == null)
            {
                recordedTunnelsPyramid = LoadRecording("TunnelsServerV5");
            }
            return recordedTunnelsPyramid;
        }
    }

    /// <summary>
    /// A recording in Resources is a BinaryFormatter-wrapped JSON list of frames, as
    /// APPplayrecordedtext reads the others.
    /// </summary>
    private static List<TextFrame> LoadRecording(string name)
    {
        TextAsset recording = Resources.Load<TextAsset>(name);
        string json = new BinaryFormatter().Deserialize(new MemoryStream(recording.bytes)).ToString();
        return JsonConvert.DeserializeObject<List<TextFrame>>(json);
    }
}
