/*
 * Unity component that ties the replay manager to its own lifecycle. Enabling it starts a fresh
 * recording, each frame advances the recording time, and disabling it finishes a recording as
 * final or ends a running playback.
 */
using UnityEngine;

namespace SHReplays
{
    public class SHReplays : MonoBehaviour
    {

        public SHReplays()
        {

        }

        public void Update()
        {
            SHReplaysManager.Instance.UpdateTime();
        }

        public void OnEnable()
        {
            SHReplaysManager.Instance.StartRecording();
        }

        public void OnDisable()
        {
            if (SHReplaysManager.Instance.IsRecording)
            {
                SHReplaysManager.Instance.StopRecording(true);
                SHReplaysManager.Instance.StopPlayback();
            }
            else if (SHReplaysManager.Instance.Playback)
            {
                SHReplaysManager.Instance.StopPlayback();
            }
        }
    }
}
