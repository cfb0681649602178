/*
 * Acts once, on the first entry of a collider tagged Player: it plays the assigned clip on the
 * voice mixer channel, or, with fadeOutAudio set, asks the audio manager to fade by the clip's
 * name.
 */
using UnityEngine;

public class AudioTrigger : MonoBehaviour
{
	public AudioClip Audio;
	public bool fadeOutAudio;

	private bool activated = false;

	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player" && !activated)
		{
			if (Audio != null)
			{
				if (!fadeOutAudio)
					AudioManager.Instance.PlayClip(Audio, channel: AudioManager.Instance.mixerInterfaceVoice);
				else
				{
					AudioManager.Instance.FindObjectAndFade(Audio.name, 0.5f, 0f);
				}
			}
			// This is set even when no clip is assigned, so any later entry does nothing.
			activated = true;
		}
	}
}
