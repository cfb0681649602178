/*
 * Declares music playback state: a static instance slot, track clips, master and fade volumes, an
 * audio source, and static fading and current-track fields, with the current track starting at -1.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    private static MusicManager THIS;

    public AudioClip[] Tracks;

    public float MasterMusicVolume;

    public AudioSource source;

    private static bool fadingOut;

    public float fadeVolume = 1f;

    private static int currentTrack = -1;

    private void Awake()
    {

    }

    private void OnLevelWasLoaded(int level)
    {
       
    }

    private void Update()
    {
        
    }

    public static void PlayTrack(int TrackNum)
    {
        
    }

    private void Init()
    {

    }
}
