/*
 * Manages the player's rendering cameras. Awake adopts the scene's "_Camera" object under
 * Container and takes its standard and blackness cameras. A single standard camera is then either
 * shown in place or moved onto another camera with that camera's view settings.
 * ReplaceStandardCamera caches the original parent and settings, ReturnToStandardCamera restores
 * them, and photo mode and the fake player camera build on this pair of calls. A fade value drives
 * a full-screen black image and switches the standard camera off while fully black.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;
using Holoville.HOTween.Core;


[AddComponentMenu("SUPERHOT/Player/Camera Manager")]
public class CameraManager : MonoBehaviour
{
	public static CameraManager Instance { get; private set; }

	private Camera _uiCamera;
	private Camera _standardCamera;
	/// <summary>
	/// Returns null while another camera is replacing it; CurrentCamera returns the same camera
	/// unconditionally.
	/// </summary>
	public Camera StandardCamera
	{
		get
		{
			return isReplacingCamera ? null : _standardCamera;
		}
		private set
		{
			_standardCamera = value;
		}
	}
	public Camera CurrentCamera
	{
		get
		{
			return _standardCamera;
		}
	}
	/// <summary>
	/// This is the container the camera object is parented to in Awake, not the camera's own
	/// transform.
	/// </summary>
	public Transform StandardCameraTransform
	{
		get
		{
			return this.Container;
		}
	}
	public Transform CurrentCameraTransform
	{
		get
		{
			return _standardCamera.transform;
		}
	}
	public Camera UICamera
	{
		get
		{
			return _uiCamera;
		}
		set
		{
			_uiCamera = value;
		}
	}

	public Image	FadeOutTexture;
	public float	BlacknessFade = 1f;
	public bool	StartWithBlackness = false;
	public Transform	Container;
	public CameraLookTimeControl CameraLookTimeControl;

	public GameObject	CameraPrefab;
	public GameObject	PhotoModeCameraPrefab;
	private PhotoModeCamera PhotoModeCamera;

	private Tweener	blacknessFadeTween;

	class CameraParams
	{
		public float		fieldOfView { get; set; }
		public float		farClipPlane { get; set; }
		public float		nearClipPlane { get; set; }
		public Rect			rect { get; set; }
		public float		depth { get; set; }
		public Transform	Parent { get; set; }
		public int			cullingMask { get; set; }
	}
	private CameraParams	standardCameraParamsCache	= new CameraParams();
	private Camera replaceCamera;
	private bool updatedReplacedCamera = false;

	public Animation	CameraAnimation;
	public Camera BlacknessCamera;

	private GameObject	fakePlayerCamera;
	private ScreenCaptureToMonitorTexture	originalReplayRecorder;
	private ScreenCaptureToMonitorTexture	fakeReplayRecorder;

	void Awake()
	{
		Instance = this;

		// Both name lookups expect the objects to exist when this Awake runs; the UI camera stays
		// off until Start.
		_uiCamera = GameObject.Find ("UICamera").GetComponent<Camera> ();
		_uiCamera.enabled = false;

        // Find camera & save it
        GameObject cameraObj = GameObject.Find("_Camera");
        
        cameraObj.transform.SetParent(Container);
        cameraObj.transform.localPosition = Vector3.zero;
        cameraObj.transform.localRotation = Quaternion.identity;
        
        StandardCameraPrefab standardCameraPrefab = cameraObj.GetComponent<StandardCameraPrefab>();
        StandardCamera = standardCameraPrefab.StandardCamera;
        BlacknessCamera = standardCameraPrefab.BlacknessCamera;

        // Only the helper component is destroyed; the camera object and its cameras stay.
        Destroy(standardCameraPrefab);

		// The look time control measures the turning of this camera object, and it is assigned
		// here in Awake, before that component's Start reads its rotation.
		if(CameraLookTimeControl != null) CameraLookTimeControl.CameraAngle = cameraObj.transform;

		BlacknessFade = StartWithBlackness ? 1f : 0f;
		// Exact equality means the camera is off only at exactly 1; a fade ending at 0.999 still
		// renders.
		StandardCamera.enabled = !BlacknessFade.Equals(1f);
    }

	void Start ()
	{
		_uiCamera.enabled = true;
	}

	void Update()
	{
		if(FadeOutTexture != null)
			FadeOutTexture.color = new Color(Color.black.r,Color.black.g,Color.black.b,BlacknessFade);

		// With updatedReplacedCamera set, the replacing camera's settings, culling mask included,
		// are copied every frame so later changes to it show.
		if(isReplacingCamera && updatedReplacedCamera)
		{
			_standardCamera.fieldOfView = replaceCamera.fieldOfView;
			_standardCamera.farClipPlane = replaceCamera.farClipPlane;
			_standardCamera.nearClipPlane = replaceCamera.nearClipPlane;
			
			_standardCamera.depth = replaceCamera.depth;
			_standardCamera.rect = replaceCamera.rect;
			_standardCamera.cullingMask = replaceCamera.cullingMask;
		}
		
		_standardCamera.enabled = !BlacknessFade.Equals(1f);

        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Keypad0)
            && PlayerActions.CURRENT != null && PlayerActions.CURRENT.CanPerformActions())
        {
            if(IsPhotoModeActive()) ExitPhotoMode();
            else EnterPhotoMode();
        }
    }

	private bool isReplacingCamera;
	public void SetStandardCamera()
	{
		ReturnToStandardCamera();
	}
	public void SetCamera(Camera camera, bool updateReplacedCam = false)
	{
		// StandardCamera is null during replacement, so the real camera is compared through its
		// backing field to return to it.
		if(camera == _standardCamera && isReplacingCamera)
		{
			ReturnToStandardCamera();
		}
		else if(camera != StandardCamera)
		{
			// During replacement StandardCamera is null, so any other camera, even the one already
			// in use, goes through ReplaceStandardCamera, which restores the standard state first.
			this.updatedReplacedCamera = updateReplacedCam;
			this.ReplaceStandardCamera(camera);
		}
	}

	public Ray GetCrosshairRay()
	{
		return _standardCamera.ViewportPointToRay(new Vector3(.5f, .5f));
	}

	public void FadeIn(float time = 0.2f)
	{
		FadeToValue(0f,time);
	}
	
	public void FadeOut(float time = 1f)
	{
		FadeToValue(1f,time);
	}

	public void FadeToValue(float v,float time = 0f, float delay = 0f,TweenDelegate.TweenCallback onComplete = null, bool force = true)
	{
		// With force, a running tween is killed and the new value wins; without it, a non-null
		// tween reference makes the call do nothing.
		if( blacknessFadeTween != null && force)
		{
			blacknessFadeTween.Kill();
			blacknessFadeTween = null;
		}

		if( blacknessFadeTween != null && !force)
			return;

		if(!time.Equals(0f))
		{
			// HOTween animates the BlacknessFade field by its name, so renaming the field breaks
			// every fade; time-scale independent updates let fades run while game time is slowed
			// or stopped.
			blacknessFadeTween = HOTween.To(this, time, new TweenParms()
			                                .Prop("BlacknessFade", v)
			                                .Delay(delay)
			                                .UpdateType(UpdateType.TimeScaleIndependentUpdate)
			                                .OnComplete(onComplete)
			                                .AutoKill(true));
		}
		else
		{
			this.BlacknessFade = v;
		}
	}

	public void ReplaceStandardCamera(Camera targetCamera)
	{
		// Restoring first makes the cache below hold the real parent and settings, not those of an
		// earlier replacement.
		if(isReplacingCamera)
			this.ReturnToStandardCamera();
		
		replaceCamera = targetCamera;
		standardCameraParamsCache.Parent = _standardCamera.transform.parent;
		standardCameraParamsCache.fieldOfView = _standardCamera.fieldOfView;
		standardCameraParamsCache.farClipPlane = _standardCamera.farClipPlane;
		standardCameraParamsCache.nearClipPlane = _standardCamera.nearClipPlane;
		standardCameraParamsCache.depth = _standardCamera.depth;
		standardCameraParamsCache.rect = _standardCamera.rect;
		standardCameraParamsCache.cullingMask = _standardCamera.cullingMask;

		// As a child of the target at zero offset, the camera follows the target's movement
		// without further updates.
		_standardCamera.transform.SetParent(targetCamera.transform);
		_standardCamera.transform.localPosition = Vector3.zero;
		_standardCamera.transform.localRotation = Quaternion.identity;

		_standardCamera.fieldOfView = targetCamera.fieldOfView;
		_standardCamera.farClipPlane = targetCamera.farClipPlane;
		_standardCamera.nearClipPlane = targetCamera.nearClipPlane;
		
		// The culling mask is not copied here, so the standard mask stays in force unless the
		// per-frame copy in Update is enabled.
		_standardCamera.depth = targetCamera.depth;
		_standardCamera.rect = targetCamera.rect;

		isReplacingCamera = true;
	}

	public void ReturnToStandardCamera()
	{
		// Without an active replacement this call does nothing.
		if(!isReplacingCamera)
			return;

		RemoveFakePlayersCamera();
		
		_standardCamera.transform.SetParent( standardCameraParamsCache.Parent );
		// The camera goes back to the parent's origin rather than to a saved local offset.
		_standardCamera.transform.localPosition = Vector3.zero;
		_standardCamera.transform.localRotation = Quaternion.identity;
		
		_standardCamera.fieldOfView = standardCameraParamsCache.fieldOfView;
		// Also pushes the restored field of view to CameraProxy.Instance.
		CameraProxy.Instance.fov = standardCameraParamsCache.fieldOfView;
		_standardCamera.farClipPlane = standardCameraParamsCache.farClipPlane;
		_standardCamera.nearClipPlane = standardCameraParamsCache.nearClipPlane;
		
		_standardCamera.depth = standardCameraParamsCache.depth;
		_standardCamera.rect = standardCameraParamsCache.rect;
		_standardCamera.cullingMask = standardCameraParamsCache.cullingMask;

		isReplacingCamera = false;
	}

	/// <summary>
	/// Builds a plain camera at the cached parent with the cached settings, so it depends on a
	/// ReplaceStandardCamera call having filled the cache; the "MonitorCapture" recorder is
	/// disabled and a new recorder is attached to this camera instead.
	/// </summary>
	public void PrepareFakePlayersCamera()
	{
		fakePlayerCamera = new GameObject();
		fakePlayerCamera.transform.SetParent(standardCameraParamsCache.Parent);
		fakePlayerCamera.transform.localPosition = Vector3.zero;
		fakePlayerCamera.transform.localRotation = Quaternion.identity;
		Camera camera = fakePlayerCamera.AddComponent<Camera>() as Camera;
		camera.fieldOfView = standardCameraParamsCache.fieldOfView;
		camera.farClipPlane = standardCameraParamsCache.farClipPlane;
		camera.nearClipPlane = standardCameraParamsCache.nearClipPlane;
		camera.depth = standardCameraParamsCache.depth;
		camera.rect = standardCameraParamsCache.rect;
		camera.cullingMask = standardCameraParamsCache.cullingMask;

		originalReplayRecorder = ScreenCaptureToMonitorTexture.GetInstance("MonitorCapture");
		originalReplayRecorder.enabled = false;
		fakeReplayRecorder = fakePlayerCamera.AddComponent<ScreenCaptureToMonitorTexture>();
	}

	public void RemoveFakePlayersCamera()
	{
		if(fakePlayerCamera != null)
			Destroy(fakePlayerCamera);

		// The original recorder is re-enabled only if a fake recorder was created.
		if(fakeReplayRecorder != null)
		{
			fakeReplayRecorder.enabled = false;
			originalReplayRecorder.enabled = true;
		}
	}
    public void EnterPhotoMode()
    {
        if (IsPhotoModeActive()) return;

        // The photo camera starts at the current view pose, read before replacement moves the
        // standard camera.
        var photoModeObject = GameObject.Instantiate(PhotoModeCameraPrefab);
        PhotoModeCamera = photoModeObject.GetComponent<PhotoModeCamera>();
        PhotoModeCamera.transform.position = CurrentCameraTransform.position;
        PhotoModeCamera.transform.rotation = CurrentCameraTransform.rotation;

        // Any camera already replacing the standard one is dropped here, and ExitPhotoMode returns
        // to the standard camera, not to it.
        ReplaceStandardCamera(PhotoModeCamera.Camera);

        PlayerController.Instance.Stop();
        HandManager.THIS.handContainer.gameObject.SetActive(false);
        Crosshair2D.Instance.SetEnabled(false);
        
        // Game time stays frozen while the photo camera is in use.
        TimeControl.forcedTimeScale = 0f;
    }
    public void ExitPhotoMode()
    {
        if (!IsPhotoModeActive()) return;
        
        ReturnToStandardCamera();
        Destroy(PhotoModeCamera.gameObject);
        PhotoModeCamera = null;
        
        PlayerController.Instance.Unstop();
        HandManager.THIS.handContainer.gameObject.SetActive(true);
        Crosshair2D.Instance.SetEnabled(true);

        TimeControl.forcedTimeScale = -1f;
    }
    /// <summary>
    /// Photo mode is tracked only by this reference, which ExitPhotoMode clears after destroying
    /// the object.
    /// </summary>
    public bool IsPhotoModeActive()
    {
        return PhotoModeCamera != null;
    }
}
