/*
 * Drives scripted cyberspace sequences for a level. Node-graph tasks call its methods, and the
 * ones that return NodeCanvas.Status are polled each frame: they report Running until their
 * condition holds, then Success. It sets up the dialogue view, walks or sways the player
 * automatically, and switches the UI between an ASCII overlay and the normal overlay through
 * global shader values, camera colour and text materials. Multi-frame tasks keep their state in
 * fields such as inTalking, inSinus and the auto-walk targets, so PrepareAutoWalk must run before
 * AutoWalk, and AsciiFilter before TurnOffAsciiFilter.
 */
using System;
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.Utilities;
using SUPERHOT;
using UnityStandardAssets.ImageEffects;
using Utilities.CameraEffects;

public class CyberspaceFlowControl : MonoBehaviour
{
    /// <summary>
    /// Number of full sine periods AutoSinus runs. It finishes once its phase exceeds this value,
    /// and the phase is multiplied by 2π, so with 2 the player sways through two cycles.
    /// </summary>
    private int loopCounter = 2;
    private LevelFlowControl baseControl;
    private AppLoadingTunnel frame;
    private bool inTalking;
    private float asciiPower;

    private Vector3 awStart;
    private Transform awStop;
    private float awSpeed;
    private float awStopDist;
    private float walkingTimeElapsed;
    private float autoSinusTimeElapsed;
    private bool inSinus;

    /// <summary>
    /// Static so that the static PrepareForAsciiOverlay can kill the last popup ShowPopup created
    /// on any instance.
    /// </summary>
    static APPingamepopup popup = null;
    private Vector3 autoSinusStartPosition;
    public AppAsciiGame asciiFilter;

    private void Awake()
    {
    }

    private void Start()
    {
        // Every blocking call in the tasks below goes through this LevelFlowControl, so it must
        // sit on the same GameObject.
        baseControl = GetComponent<LevelFlowControl>();
    }

    void Update()
    {
       
    }

    /// <summary>
    /// Two-phase task. The first call hides the weapon, blocks restart, the menu and player
    /// actions, adds the component whose type is named by talkingName and sets the shader values.
    /// Later calls return Running until the GUI has no queued and no visible views, then undo those
    /// blocks and report Success.
    /// </summary>
    public NodeCanvas.Status CyberIntro(string talkingName)
    {
        if (!inTalking)
        {
            HandManager.THIS.weapon.GetComponentInChildren<Renderer>().enabled = false;
            PlayerActions.CURRENT.allowPlayerRestart = false;
            Pause.Instance.MenuAllowed = false;
            baseControl.BlockPlayerActions(true);
            var type = System.Type.GetType(talkingName);
            ((Component)LevelSetup.Instance).gameObject.AddComponent(type);
            inTalking = true;
            SHGUI.current.OnScreen = true;
            CameraEffectsManager.Instance["SegwayIn"].Play();
            Shader.SetGlobalFloat("_AlphaDecayGlobal", 0);
            Shader.SetGlobalFloat("_KaszetaRemovalX", 55);
            Shader.SetGlobalFloat("_KaszetaRemovalY", 55);
            GlobalShaderValueControl.Instance.GlobalKaszetaX = 55;
            GlobalShaderValueControl.Instance.GlobalKaszetaY = 55;
            return NodeCanvas.Status.Running;
        }
        else
        {
            // inTalking is always true in this branch, so the outcome rests on the two view
            // counts.
            if (SHGUI.current.viewQueue.Count == 0 && SHGUI.current.VisibleViewCount == 0 && inTalking)
            {
                CameraEffectsManager.Instance["SegwayIn"].Play(Utilities.CameraEffects.PlayMode.Reversed);
                inTalking = false;
                Pause.Instance.MenuAllowed = true;
                baseControl.BlockPlayerActions(false);
                PlayerActions.CURRENT.allowPlayerRestart = true;
                CameraManager.Instance.BlacknessFade = 0;
                return NodeCanvas.Status.Success;
            }
            else
            {
                return NodeCanvas.Status.Running;
            }
        }
    }

    public NodeCanvas.Status DecyberAll()
    {
        // Ramps _AlphaDecayGlobal up to 1 at 0.01 per unscaled second. Starting from 0, that takes
        // about 100 seconds of polling, and later calls succeed at once.
        if (asciiPower >= 1)
        {
            return NodeCanvas.Status.Success;
        }
        asciiPower += Time.unscaledDeltaTime * 0.01f;
        Shader.SetGlobalFloat("_AlphaDecayGlobal", asciiPower);
        return NodeCanvas.Status.Running;

    }

    public void TurnOffFrame()
    {
       
        // Only when a frame exists is it killed and the UI camera background set to transparent
        // white.
        if (frame != null)
        {
            frame.Kill();

            GameObject uiCameraGo = GameObject.Find("UICamera");
            Camera uiCamera = uiCameraGo.GetComponent<Camera>();
            uiCamera.backgroundColor = new Color(1,1,1,0);
        }
    }

    /// <summary>
    /// Stores the start point, target, speed and stopping distance that AutoWalk reads. It must be
    /// called first, because AutoWalk dereferences awStop directly.
    /// </summary>
    public void PrepareAutoWalk(Transform end, float speed, float stoppingDistance)
    {
        awStart = PlayerController.Instance.gameObject.transform.position;
        awStop = end;
        awSpeed = speed;
      
        awStopDist = stoppingDistance;
    }

    /// <summary>
    /// Polled each frame. It measures the horizontal distance to the target (both y values zeroed)
    /// and ends once that is under 0.03 units. On ending it clears the movement offset, unblocks
    /// walking and, if requested, looking, and resets the forced time scale with -1.
    /// </summary>
    public NodeCanvas.Status AutoWalk(bool blockLookAt)
    {
        float distanceFromStart = Vector3.Distance(PlayerController.Instance.gameObject.transform.position, awStart);
        Vector3 plyrTrans = PlayerController.Instance.gameObject.transform.position;
        plyrTrans.y = 0;
        Vector3 awStopTransformPosition = awStop.position;
        awStopTransformPosition.y = 0;
        float distance = Vector3.Distance(plyrTrans, awStopTransformPosition);
        float minDistance = Mathf.Min(distance, distanceFromStart);
        minDistance = Mathf.Clamp(minDistance, 0.1f, awStopDist);
        if (distance < 0.03f)
        {
            PlayerController.Instance.MovementOffset = new Vector3(0,0,0);
            baseControl.BlockPlayerWalking(false);
            if (blockLookAt)
            {
                baseControl.BlockPlayerLooking(false);
            }
            TimeControl.forcedTimeScale = -1;
            return NodeCanvas.Status.Success;
        }
        else
        {
            Vector3 currentOffset = (PlayerController.Instance.gameObject.transform.position - awStop.position).normalized;
            currentOffset *= awSpeed;
            // Speed scales with distance / awStopDist, clamped to 0.15..1, so the walk slows near
            // the end without stalling. With awStopDist 2: at distance 1 the factor is 0.5, at 0.1
            // it is 0.15, and beyond 2 it is 1.
            currentOffset *= Mathf.Clamp(Mathf.Clamp(distance, 0, awStopDist) / awStopDist, 0.15f, 1);
            currentOffset *= Time.unscaledDeltaTime;
            PlayerController.Instance.MovementOffset = currentOffset;
            baseControl.BlockPlayerWalking(true);
            if (blockLookAt)
            {
                baseControl.BlockPlayerLooking(true);
            }
            walkingTimeElapsed += Time.unscaledDeltaTime;
            // Time runs at half speed while the walk lasts; the success branch hands it back with
            // -1.
            TimeControl.forcedTimeScale = 0.5f;
            return NodeCanvas.Status.Running;
        }
    }

    /// <summary>
    /// Sways the player along world z around the position captured on the first call. The phase
    /// advances by speed per unscaled second, and one unit of phase is one full period. Example:
    /// amplitude 0.5 and speed 1 give about two seconds of z swinging within start ±0.5 before
    /// Success.
    /// </summary>
    public NodeCanvas.Status AutoSinus(float amplitude, float speed, bool record = false)
    {
        if (!inSinus)
        {
            autoSinusStartPosition = PlayerController.Instance.transform.position;
            if (record)
            {
                // Recording uses a fixed file name and stops when the sway succeeds.
                StartTextRecording("TunnelsPiPiramidaTease");
            }
            inSinus = true;
        }

        if (autoSinusTimeElapsed > loopCounter)
        {
            if (record)
            {
                StopTextRecording();
            }
            inSinus = false;
            return NodeCanvas.Status.Success;
        }
        autoSinusTimeElapsed += Time.unscaledDeltaTime * speed;
        this.baseControl.BlockPlayerWalking(true);
        this.baseControl.BlockPlayerLooking(true);
        PlayerController.Instance.transform.position = new Vector3(autoSinusStartPosition.x, autoSinusStartPosition.y, autoSinusStartPosition.z + Mathf.Sin(autoSinusTimeElapsed * Mathf.PI * 2) * amplitude);

        return NodeCanvas.Status.Running;
    }

    public void ShowPopup(string text)
    {
        // Non-interactive popup moved to the top with no display delay. The static field keeps it
        // so that entering the ASCII overlay can remove it.
        APPingamepopup popup = new APPingamepopup(text, SHAlign.Center, false)
        {
            moveToTop = true,
            waitBeforeDisplay = 0
        };
        CyberspaceFlowControl.popup = popup;
        popup.SetInteractable(false);
        popup.allowCursorDraw = false;
        SHGUI.current.AddViewOnTop(popup);
    }

    /// <summary>
    /// Shows the recorded-text app with instant fade-in. After the delay of 5 queued below, it
    /// punches the camera, kills that app, turns the background off and launches the ASCII game.
    /// </summary>
    public void AsciiIntro()
    {
        SHGUI.current.TurnBackgroundOn(true);        
        HandManager.THIS.weapon.GetComponentInChildren<Renderer>().enabled = false;
        // The as cast yields null if the launched app is of another type.
        var playRecordedText = SHGUI.current.LaunchAppByName("APPplayrecordedtext") as APPplayrecordedtext;
        playRecordedText.overrideFadeInSpeed = float.MaxValue;
        DelayedInvokeMarshal.Instance.Enqueue(delegate {

            CameraEffectsManager.Instance["TextPunch"].Play();
            playRecordedText.Kill();
            SHGUI.current.TurnBackgroundOff(false);
            var app = SHGUI.current.LaunchAppByName("AppAsciiGame") as AppAsciiGame;
            app.overrideFadeInSpeed = float.MaxValue;
        }, 5, true);
    }

    /// <summary>
    /// The scene must contain both lookups: rr is used every time, and dof whenever quality is not
    /// Fast.
    /// </summary>
    public void AsciiFilter()
    {
        DepthOfField dof = FindObjectOfType<DepthOfField>();
        Utilities.Replays.ReplayRecorder rr = FindObjectOfType<Utilities.Replays.ReplayRecorder>();
        GlobalShaderValueControl.Instance.GlobalCloudMap = null;
        rr.CaptureWithPostProcesses = true;

        // Depth of field stays off on the fast quality preset.
        if (Settings.Instance.QualitySettings != SHQuality.SHQualityOption.Fast)
        {
            dof.enabled = true;
        }
        Shader.SetGlobalFloat("_KaszetaRemovalX", 55);
        Shader.SetGlobalFloat("_KaszetaRemovalY", 55);
        GlobalShaderValueControl.Instance.GlobalKaszetaX = 55;
        GlobalShaderValueControl.Instance.GlobalKaszetaY = 55;
        HandManager.THIS.weapon.GetComponentInChildren<Renderer>().enabled = false;
        // Stored in asciiFilter so that TurnOffAsciiFilter kills this exact instance.
        var asciiGame = asciiFilter = new AppAsciiGame();
        SHGUI.current.AddViewAtBottom(asciiGame);
        SHGUI.current.OnScreen = true;
        asciiGame.overrideFadeInSpeed = float.MaxValue;
        SHGUI.current.backgroundText.enabled = false;
        // Screen capture switches from the monitor source to the ASCII source.
        ScreenCaptureToMonitorTexture.GetInstance("AsciiCapture").enabled = true;
        ScreenCaptureToMonitorTexture.GetInstance("MonitorCapture").enabled = false;

        PrepareForAsciiOverlay();
    }

    /// <summary>
    /// Reverses AsciiFilter and relies on asciiFilter having been set by it.
    /// </summary>
    public void TurnOffAsciiFilter()
    {
        asciiFilter.KillInstant();
        PrepareForNormalOverlay();
        
        SHGUI.current.OnScreen = false;
        SHGUI.current.backgroundText.enabled = true;
    }

    public static bool IsInAsciiOverlay;
    /// <summary>
    /// Keeps the UI camera's background colour but makes it opaque, sets overlay mode 1, puts the
    /// cutoff material on both text layers and kills any popup from ShowPopup.
    /// </summary>
    public static void PrepareForAsciiOverlay()
    {
        IsInAsciiOverlay = true;
        CameraManager.Instance.UICamera.backgroundColor = new Color(CameraManager.Instance.UICamera.backgroundColor.r, CameraManager.Instance.UICamera.backgroundColor.g, CameraManager.Instance.UICamera.backgroundColor.b, 1);
        Shader.SetGlobalFloat("_OverlayMode", 1);
        // Loaded from Resources once and cached in the static field for later calls.
        if (claconOverlayMaterial == null)
        {
            claconOverlayMaterial = Resources.Load<Material>("Fonts/claconOverlayCutoff");
        }
        SHGUI.current.backgroundText.material = claconOverlayMaterial;
        SHGUI.current.forgroundText.material = claconOverlayMaterial;
        if (popup != null)
        {
            popup.Kill();
        }
    }

    private static Material claconOverlayMaterial;
    /// <summary>
    /// Counterpart of PrepareForAsciiOverlay: alpha 0, overlay mode 0, and the text materials it
    /// set are cleared.
    /// </summary>
    public static void PrepareForNormalOverlay()
    {
        IsInAsciiOverlay = false;
        CameraManager.Instance.UICamera.backgroundColor = new Color(CameraManager.Instance.UICamera.backgroundColor.r, CameraManager.Instance.UICamera.backgroundColor.g, CameraManager.Instance.UICamera.backgroundColor.b, 0);
        Shader.SetGlobalFloat("_OverlayMode", 0);
        SHGUI.current.backgroundText.material = null;
        SHGUI.current.forgroundText.material = null;
    }

    /// <summary>
    /// Clears every GUI view, plays the punch effects and the reversed black-menu effect, then
    /// replays BlackMenuIn forward after a 0.1 delay.
    /// </summary>
    public void AsciiFilterShader() {
        CameraEffectsManager.Instance["TextPunch"].Play();
        SHGUI.current.ClearAndRemoveAll();
        CameraEffectsManager.Instance["BlackMenuIn"].Play(Utilities.CameraEffects.PlayMode.Reversed);
        CameraEffectsManager.Instance["LandingPunch"].Play();
        SHGUI.current.OnScreen = true;

        DelayedInvokeMarshal.Instance.Enqueue(delegate {
            CameraEffectsManager.Instance["BlackMenuIn"].Play();
        }, 0.1f, true);
    }

    /// <summary>
    /// Countdown used by WaitUntilGameObjectHasNoChildren.
    /// </summary>
    private float waitAfterGameObjectHasNoChildren;
    public void LaunchCyberApp(string appName)
    {
        SHGUI.current.LaunchAppByName(appName);
    }

    public void SpamWithText(string textPool)
    {
        AppAsciiGame.Instance.SpamWithText(textPool);
    }

    public void CyberDisplayText(string text)
    {
        AppAsciiGame.Instance.DisplayText(text);
    }

    /// <summary>
    /// Succeeds only after the object has stayed childless for the countdown. Any child resets it
    /// to 1.5, so children reappearing restarts the wait. The field starts at 0, so an object that
    /// is already childless on the first poll succeeds at once.
    /// </summary>
    public NodeCanvas.Status WaitUntilGameObjectHasNoChildren(GameObject gameobject)
    {
        if (gameobject.transform.childCount == 0)
        {
            waitAfterGameObjectHasNoChildren -= Time.unscaledDeltaTime;
            if (waitAfterGameObjectHasNoChildren > 0)
            {
                return NodeCanvas.Status.Running;
            }
            else
            {
                return NodeCanvas.Status.Success;
            }
        }
        else
        {
            waitAfterGameObjectHasNoChildren = 1.5f;
        }

        return NodeCanvas.Status.Running;
    }

    public void StartTextRecording(string fileToRecord)
    {
        // Both recording methods do nothing when the scene has no TextRecorder.
        var recorder = FindObjectOfType<TextRecorder>();
        if (recorder != null)
        {
            recorder.enabled = true;
            recorder.SetFileName(fileToRecord);
            recorder.StartRecording();
        }

    }

    public void StopTextRecording()
    {
        var recorder = FindObjectOfType<TextRecorder>();
        if (recorder != null)
        {
            recorder.EndRecording();
        }
    }
}
