/*
 * Music player view that loads a clip from the Music resources folder and plays it through a new
 * AudioSource on the SHGUI object, starting at zero volume. When entered, it fades the clip in to
 * audioVolume. Escape, enter or a click closes it unless allowInteraction is off, and Kill stops
 * and removes the AudioSource.
 */
using UnityEngine;

public class AppMusic : SHGUIappbase
{

	private SHGUItext text;

    public bool allowInteraction = true;
	
	private AudioSource audio;

    public float audioVolume = 1.0f;

    private GameObject audioGameObject;

    private int frameCounter;

	public bool FinishedPlaying;

	public float volumeFadeinTime;

    private int lastCursorX;

    private int lastCursorY;

    private float videoTime;

	public AppMusic(string audioFileName, bool loop = true, float volume = 1f, float fadeinTime = 0f) : base("audio-player", true)
	{
		this.text = (this.AddSubView(new SHGUItext(string.Empty, 1, 1, 'w', false)) as SHGUItext);
		AudioClip clip = (AudioClip)Resources.Load("Music/"+audioFileName, typeof(AudioClip));
		audio = SHGUI.current.gameObject.AddComponent<AudioSource>();
		audio.clip = clip;
        volumeFadeinTime = fadeinTime;
        this.audioVolume = volume;
		// Starts silent; OnEnter restarts playback and fades up to audioVolume over
		// volumeFadeinTime.
		audio.volume = 0;
		audio.outputAudioMixerGroup = AudioManager.Instance.mixerMaster;
        audio.Play();
	}

	public override void OnEnter()
	{
		audio.Play();
		AudioManager.Instance.FadeInAudio(audio.gameObject, volumeFadeinTime, audioVolume);
	}

	public override void Kill()
	{
		// Skipped while fading out, so the source is stopped and destroyed once.
		if (fadingOut)
		{
			return;
		}
		audio.Stop();
		// Removes only the component; the SHGUI GameObject stays.
		Object.Destroy(audio);
		base.Kill();
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		if (fadingOut)
		{
			return;
		}
        
        if (!allowInteraction)
        {
            return;
        }

        if (key == SHGUIinput.esc)
		{
			SHGUI.current.PopView();
		}

		if (key == SHGUIinput.enter)
		{
			SHGUI.current.PopView();
		}
	}

	public override void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
	{
        
        if (fadingOut)
		{
			return;
		}

        if (!allowInteraction)
        {
            return;
        }

        lastCursorX = x;
        lastCursorY = y;

        if (clicked)
        {
            SHGUI.current.PopView();
        }
    }

	public override void Update()
	{
		base.Update();
	}

	public override void Redraw(int offx, int offy)
	{
		base.Redraw(offx, offy);
		APPFRAME.Redraw(offx, offy);
		if (this.fade < 0.99f)
		{
			return;
		}
	}
}
