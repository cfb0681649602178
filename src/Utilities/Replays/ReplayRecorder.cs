/*
 * Captures replay frames from its camera at a fixed real-time rate while recording. Awake and
 * StartRecording size the frames from the camera target or the screen aspect and pass the size and
 * rate to ReplayManager. Update flags when a frame is due, and the capture happens in
 * OnRenderImage with post-processing or in OnPostRender without it. Cameras other than the main
 * one are only enabled on frames that are due.
 */
using UnityEngine;

namespace Utilities.Replays
{
    public class ReplayRecorder : MonoBehaviour
    {
        public int CaptureFPS = 60;
        public int FrameHeight = 480;
        public bool CaptureWithPostProcesses;

        private int _frameWidth = 800;
        private float _lastFrameCaptureTime;

        private bool _captureNextFrame = true;
        private ReplayRecorderState _state = ReplayRecorderState.None;
        private Camera _camera;
        private bool _isAttachedToMainCamera;
        private enum ReplayRecorderState
        {
            Recording,
            None
        }

        public static ReplayRecorder Instance;
        public void Awake()
        {
            ResetReplayDimensions();

            _camera = gameObject.GetComponent<Camera>();
            _isAttachedToMainCamera = _camera.tag == "MainCamera";

            Instance = this;
        }

        private void ResetReplayDimensions()
        {
            if (gameObject.GetComponent<Camera>().targetTexture != null)
            {
                FrameHeight = gameObject.GetComponent<Camera>().targetTexture.height;
                _frameWidth = gameObject.GetComponent<Camera>().targetTexture.width;
            }
            else
            {
                // The width follows the screen aspect: at 1920x1080 with height 480, 1920/1080*480
                // = 853.3, which truncates to 853.
                _frameWidth = (int)((float)Screen.width / (float)Screen.height * FrameHeight);
            }

            // An odd size is raised by one to make it even, so 853 becomes 854.
            _frameWidth += _frameWidth % 2;
            FrameHeight += FrameHeight % 2;
            ReplayManager.Instance.CaptureFPS = CaptureFPS;
            ReplayManager.Instance.Reset(_frameWidth, FrameHeight);
        }

        public void StartRecording()
        {
            ResetReplayDimensions();
            _lastFrameCaptureTime = Time.realtimeSinceStartup;
            _state = ReplayRecorderState.Recording;
        }

        public void StopRecording()
        {
            _state = ReplayRecorderState.None;
        }

        public void Update()
        {
            if (_state == ReplayRecorderState.Recording)
            {
                // Real time keeps the capture rate independent of the time scale; at 60 FPS a
                // frame is due after more than about 16.7 ms.
                if (Time.realtimeSinceStartup - _lastFrameCaptureTime > 1f / CaptureFPS)
                {
                    _captureNextFrame = true;
                    _lastFrameCaptureTime = Time.realtimeSinceStartup;
                    if (!_isAttachedToMainCamera)
                    {
                        gameObject.GetComponent<Camera>().enabled = true;
                    }
                }

                // Once its frame has been captured, a non-main camera is switched off, so it
                // renders only on frames that are due.
                if (!_captureNextFrame && !_isAttachedToMainCamera)
                {
                    gameObject.GetComponent<Camera>().enabled = false;
                }
            }
        }

        public void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            // Without post-processing this pass only copies the image through, and OnPostRender
            // takes the frame instead.
            if (!CaptureWithPostProcesses)
            {
                Graphics.Blit(source, destination);
                return;
            }

            if (_state == ReplayRecorderState.Recording)
            {
                ReplayManager.Instance.CaptureFrame();
                _captureNextFrame = false;
            }

            Graphics.Blit(source, destination);
        }

        public void OnPostRender()
        {
            if (CaptureWithPostProcesses)
            {
                return;
            }
            if (_state == ReplayRecorderState.Recording)
            {
                ReplayManager.Instance.CaptureFrame();
                _captureNextFrame = false;
            }
        }
    }
}
