/*
 * Holds the game's debug switches as public static fields that other components read, and runs the
 * debug helpers on one scene object. Start picks the LOW or HIGH shader keyword, sets up the
 * Timescale and Real FPS graph logs when useGraphLogs is on, then starts LoadConfig, which
 * overwrites some of the static flags from an XML settings file once it has loaded. Update handles
 * the F12 level skip and drives the FPS counter and timescale graph each frame. The static drawing
 * helpers draw debug lines that fade after a set time and spawn marker prefabs that destroy
 * themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml;


public class MainDebug : MonoBehaviour {

  /// <summary>
  /// Static, so every component sees one shared value; PlayerDebugActions reads isDebugActive and
  /// allowDebugKeys, and LoadConfig can overwrite several of these flags at runtime.
  /// </summary>
  public static bool isDebugActive = false;
  public static bool isWeaponDebugActive = false;
  public static bool isShatteringActive = true;
  public static bool useGraphLogs = false;
  public static bool leaveShatters = true;
  public static bool allowDebugKeys = false;
  public static bool UnlockAllLevels = false;
  public static bool AnalyticsActive = true;
  public static bool hideUI = false;
  public static bool allowParticles = true;
  public static int maxParticleLights = 100;
  public static int optimalParticleLights = 30;
  public static int maxParticles = 1500;
  public static bool allowGlassShatter = true;
  public static bool defaultGodmode = false;

  public static bool forcePotatoCamera = false;

  /// <summary>
  /// Chooses which of the two shader keywords Start enables; the other one is disabled so only one
  /// is active at a time.
  /// </summary>
  public bool LowQuaity = false;
  public GUIStyle Style;
  /// <summary>
  /// frameCount, slowestDelta, fastestDelta and lastAvgTime describe the current FPS window of
  /// about one second and are reset together in DisplayRealFPS.
  /// </summary>
  private int frameCount = 0;
  private float slowestDelta = 0;
  private float fastestDelta = 1;
  private float lastAvgTime = 0; // Last time fps was computed
  private string fpsString = "";
  private static readonly List<TemporaryLabel> TemporaryLabels = new List<TemporaryLabel>();

  private class TemporaryLabel {
    public Vector3 Location { get; set; }

    public string Text { get; set; }

    public double RemoveAfter { get; set; }

    public bool WasDrawnAtLeastOnce { get; set; }
  }

  void Start() {

    Debug.Log("Debug Mode is active! Refer to MainDebug.cs for more info.");

    if (LowQuaity) {
      Shader.EnableKeyword("LOW");
      Shader.DisableKeyword("HIGH");
    } else {
      Shader.EnableKeyword("HIGH");
      Shader.DisableKeyword("LOW");
    }

    if (useGraphLogs) {
      Rapid.Tools.Graph.Initialize();

      // Adds the two styles and the two logs only when exactly one style is registered, so running
      // Start again after they exist does not add them a second time.
      if (Rapid.Tools.Graph.Instance != null && Rapid.Tools.Graph.Instance.Styles.Count == 1) {
        Rapid.Tools.Graph.Instance.AddStyle(new Rapid.Tools.GraphLogStyle("blue", new Color(0.6f, 0.6f, 0.9f), Color.cyan, new Color(0.22f, 0.63f, 0.92f, 1f)));
        Rapid.Tools.Graph.Instance.AddStyle(new Rapid.Tools.GraphLogStyle("green", new Color(0.5f, 0.8f, 0.5f), Color.green, new Color(0.63f, 0.95f, 0.3f, 1f), new Color(0.95f, 0.6f, 0.55f, 0.5f), new Color(0.85f, 0.95f, 0.55f, 0.5f)));

        Rapid.Tools.Graph.Instance.CreateLog("Timescale", new string[] { "ts" }, "blue");
        Rapid.Tools.Graph.Instance.CreateLog("Real FPS", new string[] { "avg" , "30FPS", "60FPS" }, "green");
      }

    }

    // Loading is asynchronous, so the file's values apply only after it finishes; the shader and
    // graph setup above has already used the default values.
    StartCoroutine(LoadConfig()); // Load config from c:/settings.xml 

  }

  /// <summary>
  /// Coroutine that reads the settings file and copies recognised setting elements into the static
  /// fields by their name attribute; names not listed in the switch are ignored, and when the load
  /// reports an error every field keeps its value.
  /// </summary>
  public System.Collections.IEnumerator LoadConfig() {

    string url = "file://c:/settings.xml";
    WWW www = new WWW(url);
    yield return www;

    if (www.error == null) {
      string xml = www.text;
      XmlDocument xmlDoc = new XmlDocument();
      // A null resolver stops the parser from fetching external entities or DTDs referenced by the
      // file.
      xmlDoc.XmlResolver = null;
      xmlDoc.LoadXml(xml);

      XmlNodeList settingsList = xmlDoc.GetElementsByTagName("setting");

      foreach(XmlNode setting in settingsList) {

        switch(setting.Attributes["name"].Value) {

          case "isDebugActive":
            // Only the exact text "true" turns a flag on; "True", "1" or empty text all give
            // false.
            isDebugActive = setting.InnerText == "true" ? true : false;
            break;
          case "isWeaponDebugActive":
            isWeaponDebugActive = setting.InnerText == "true" ? true : false;
            break;
          case "isShatteringActive":
            isShatteringActive = setting.InnerText == "true" ? true : false;
            break;
          case "useGraphLogs":
            useGraphLogs = setting.InnerText == "true" ? true : false;
            break;
          case "leaveShatters":
            leaveShatters = setting.InnerText == "true" ? true : false;
            break;
          case "maxParticleLights":
            // int.Parse throws on text that is not a whole number, which ends the coroutine before
            // the remaining settings are read.
            maxParticleLights = int.Parse(setting.InnerText);
            break;
          case "maxParticles":
            maxParticles = int.Parse(setting.InnerText);
            break;
          case "allowGlassShatter":
            allowGlassShatter = setting.InnerText == "true" ? true : false;
            break;
          case "defaultGodmode":
            defaultGodmode = setting.InnerText == "true" ? true : false;
            break;
        }

      }

    }

    // Runs after the if, so the request is disposed on both the success and the error path.
    www.Dispose();
    www = null;

  }

  void Update() {

    // Needs both the key press and allowDebugKeys; it unlocks the next level, then launches it
    // through SHGUI with the background turned on.
    if (Input.GetKeyDown(KeyCode.F12) && allowDebugKeys) {
      SHGUI.current.TurnBackgroundOn(true);
      LevelSetup.UnlockNextLevel();
      SHGUI.current.LaunchLevelViaApp(LevelSetup.GetNextLevelInfo(), 1f);
    }

    // The FPS counters only advance while isDebugActive is set, so the window state stays frozen
    // while it is off.
    if (isDebugActive)
      DisplayRealFPS();

    if (useGraphLogs)
      DisplayTimescaleGraph();

  }

  private void OnDrawGizmos()
  {
  }

  /// <summary>
  /// Disposes the graph tool on quit whether or not useGraphLogs started it.
  /// </summary>
  private void OnApplicationQuit() {
    Rapid.Tools.Graph.Dispose();
  }

  /// <summary>
  /// Average FPS is the frames counted since lastAvgTime divided by the real seconds elapsed: 45
  /// frames in 0.75 s gives 60. Uses realtimeSinceStartup and unscaledDeltaTime so slow motion does
  /// not change the figure.
  /// </summary>
  private void DisplayRealFPS() {
    // Log a new Graph Point
    if (useGraphLogs)
      Rapid.Tools.Graph.Log("Real FPS", frameCount / (Time.realtimeSinceStartup - lastAvgTime), 30, 60);

    // Starts a new window after more than one real second; slowestDelta 0 and fastestDelta 1 are
    // chosen so the first frame's delta replaces both.
    if (Time.realtimeSinceStartup - lastAvgTime > 1.0f) {
      lastAvgTime = Time.realtimeSinceStartup;
      slowestDelta = 0;
      fastestDelta = 1;
      frameCount = 0;
    }

    // Written before frameCount is incremented, so the current frame is not yet part of the
    // average.
    DebugText.WriteFloat("FPS", frameCount / (Time.realtimeSinceStartup - lastAvgTime));
    frameCount++;

    if (Time.unscaledDeltaTime > slowestDelta)
      slowestDelta = Time.unscaledDeltaTime;

    if (Time.unscaledDeltaTime < fastestDelta)
      fastestDelta = Time.unscaledDeltaTime;
  }

  /// <summary>
  /// Logs the current timescale every frame, with left and right mouse presses marked as black and
  /// white events on the same log.
  /// </summary>
  private void DisplayTimescaleGraph() {
    // Timescale Logging
    Rapid.Tools.Graph.Log("Timescale", Time.timeScale);

    if (Input.GetMouseButtonDown(0))
      Rapid.Tools.Graph.LogEvent("Timescale", "LMB", Color.black);

    if (Input.GetMouseButtonDown(1))
      Rapid.Tools.Graph.LogEvent("Timescale", "RMB", Color.white);
  }

  /// <summary>
  /// markers = 0 means one marker per contact point; any other value sets the count directly. Each
  /// marker takes a colour material by index from markerMat and is destroyed after destroyAfter
  /// seconds.
  /// </summary>
  public static void CreateCollisionMarkers(Collision col, int markers = 0, float destroyAfter = 5.0f, bool breakAfterInstantiation = false) {

    string[] markerMat = { "red", "green", "blue", "yellow", "pink" };
    int markersToMake = col.contacts.Count();

    if (markers != 0)
      markersToMake = markers;

    for (int i = 0; i < markersToMake; i++) {
      // Placed at the contact point and rotated like the collider that was hit.
      GameObject marker = Instantiate(Resources.Load("Prefabs/Decals/testPoint"), col.contacts[i].point, col.collider.transform.rotation) as GameObject;
      marker.GetComponent<Renderer>().material = Resources.Load("Materials/Debug Materials/" + markerMat[i]) as Material;
      Destroy(marker, destroyAfter);
    }

    // Debug.Break pauses the editor so the fresh markers can be inspected before they expire.
    if (breakAfterInstantiation)
      Debug.Break();

  }

  public static void DrawLineWithPoints(Vector3 from, Vector3 to) {
    DrawLineWithPoints(from, to, Color.red);
  }

  /// <summary>
  /// Draws the line for 0.5 s with a red marker at from and a green marker at to, both destroyed
  /// when the line expires.
  /// </summary>
  public static void DrawLineWithPoints(Vector3 from, Vector3 to, Color color) {
    float opDuration = 0.5f;
    Debug.DrawLine(from, to, color, opDuration);
    GameObject marker = Instantiate(Resources.Load("Prefabs/Decals/testPoint"), from, Quaternion.identity) as GameObject;
    // The as cast gives null if the instantiated object is not a GameObject, and the material step
    // is then skipped.
    if (marker != null) {
      marker.GetComponent<Renderer>().material = Resources.Load("Materials/Debug Materials/red") as Material;
      Destroy(marker, opDuration);
    }

    marker = Instantiate(Resources.Load("Prefabs/Decals/testPoint"), to, Quaternion.identity) as GameObject;
    if (marker != null) {
      marker.GetComponent<Renderer>().material = Resources.Load("Materials/Debug Materials/green") as Material;
      Destroy(marker, opDuration);
    }

  }

  public static void DrawPlane(Vector3 position, Vector3 normal, float duration = 1.0f) {
    DrawPlane(position, normal, duration, Color.green, Color.red);
  }

  public static void DrawPoint(Vector3 point) {
    DrawPoint(point, Color.green, 1.0f, 1.0f);
  }

  /// <summary>
  /// Draws a 0.1-unit cross with the default zero duration and hands the label text to DrawLabel.
  /// </summary>
  public static void DrawPoint(Vector3 point, Color color, string labelFormatString, params object[] args) {
    DrawPoint(point, color, 0.1f);
    DrawLabel(point, 0.0, labelFormatString, args);
  }

  public static void DrawLabel(Vector3 point, double duration, string labelFormatString, params object[] args) {
  }

  /// <summary>
  /// Draws three axis-aligned lines of length size centred on point, forming a 3D cross; a duration
  /// of 0 shows it for one frame.
  /// </summary>
  public static void DrawPoint(Vector3 point, Color color, float size, float duration = 0.0f) {
    Debug.DrawLine(point + (Vector3.up * size / 2.0f), point - (Vector3.up * size / 2.0f), color, duration);
    Debug.DrawLine(point + (Vector3.left * size / 2.0f), point - (Vector3.left * size / 2.0f), color, duration);
    Debug.DrawLine(point + (Vector3.forward * size / 2.0f), point - (Vector3.forward * size / 2.0f), color, duration);
  }

  /// <summary>
  /// Draws a square lying in the plane, whose half-diagonal equals the normal's length, plus its
  /// two diagonals and the normal as a ray from position.
  /// </summary>
  public static void DrawPlane(Vector3 position, Vector3 normal, float duration,  Color planeColor, Color normalColor) {

    Vector3 v3;

    // Crossing with forward gives a vector in the plane, but when the normal points along forward
    // that cross is zero, so up is used instead. Example: normal (0,0,2) takes the up branch, v3
    // becomes (-2,0,0), and the 90 degree turn gives a second diagonal of length 2 along y.
    if (normal.normalized != Vector3.forward) {
      v3 = Vector3.Cross(normal, Vector3.forward).normalized * normal.magnitude;
    } else {
      v3 = Vector3.Cross(normal, Vector3.up).normalized * normal.magnitude;
    }

    var corner0 = position + v3;
    var corner2 = position - v3;
    // Turning v3 by 90 degrees around the normal gives the perpendicular diagonal, so corners 0 to
    // 3 go round the square in order.
    var q = Quaternion.AngleAxis(90.0f, normal);

    v3 = q * v3;
    var corner1 = position + v3;
    var corner3 = position - v3;

    // The diagonals are drawn first, then the four edges in corner order.
    Debug.DrawLine(corner0, corner2, planeColor, duration);
    Debug.DrawLine(corner1, corner3, planeColor, duration);

    Debug.DrawLine(corner0, corner1, planeColor, duration);
    Debug.DrawLine(corner1, corner2, planeColor, duration);
    Debug.DrawLine(corner2, corner3, planeColor, duration);
    Debug.DrawLine(corner3, corner0, planeColor, duration);

    Debug.DrawRay(position, normal, normalColor, duration);
  }

}
