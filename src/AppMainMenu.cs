/*
 * Transition screens that run between other views. Each one either counts down a delay in unscaled
 * time or follows the finished flag of one sub-app, then sets finished and sets
 * TimeControl.forcedTimeScale to -1 in OnFinish. The base constructor sets forcedTimeScale to 0
 * when a TimeControl instance exists, so construction and OnFinish bracket the transition.
 * Subclasses only build their content in constructors: an error banner, an immediate finish, a
 * full-screen scramble with audio changes, or a tunnel sub-app.
 */
using UnityEngine;
using Assets.Scripts;
using Utilities.CameraEffects;

public class INTERapp : SHGUIview
{
    public bool finished = false;
    /// <summary>
    /// Seconds of unscaled time before OnFinish when no sub-app is set; SetFast lowers it to 0.1.
    /// </summary>
    public float delay = 2f;
    public bool interAudioPlaying;
    
    SHGUIview subInterApp;
    protected AudioSource interAudio;

    public INTERapp()
    {
        if (TimeControl.Instance != null)
            TimeControl.forcedTimeScale = 0;
    }

    /// <summary>
    /// Returns the view passed in rather than AddSubView's result; the stored subInterApp is what
    /// Update polls from then on.
    /// </summary>
    public SHGUIview AddSubInterApp(SHGUIview interapp)
    {
        subInterApp = AddSubView(interapp);
        return interapp;
    }

    public INTERapp SetFast()
    {
        delay = 0.1f;
        return this;
    }

    public override void Update()
    {
        base.Update();

        // While a sub-app is set, finished follows that sub-app's finished flag. The delay
        // countdown is not used then, and OnFinish is called once the sub-app finishes.
        if (subInterApp != null)
        {
            bool wasFinished = finished;
            // Only INTERapp, SHGUIanimationtimeline and APPplayrecordedtext sub-apps drive
            // finished; for any other type finished keeps its value and the delay countdown below
            // is skipped.
            if (subInterApp is INTERapp)
            {
                finished = (subInterApp as INTERapp).finished;
            }
            else if (subInterApp is SHGUIanimationtimeline)
            {
                finished = (subInterApp as SHGUIanimationtimeline).finished;
            }
            else if (subInterApp is APPplayrecordedtext)
            {
                finished = (subInterApp as APPplayrecordedtext).finished;
            }
            if (finished && !wasFinished)
            {
                OnFinish();
            }
        }
        else
        {
            // Unscaled time keeps the countdown independent of Time.timeScale. Once delay is below
            // zero, OnFinish runs again on every later Update, not just once.
            delay -= Time.unscaledDeltaTime;
            if (delay < 0)
            {
                OnFinish();
            }
        }
    }

    public virtual void OnFinish()
    {
        finished = true;

        if (TimeControl.Instance != null)
            TimeControl.forcedTimeScale = -1;
    }

}

public class INTERmissing : INTERapp
{
    public INTERmissing()
    {
        AddSubView(new SHGUIrect(10, 5, SHGUI.current.resolutionX - 10, SHGUI.current.resolutionY - 5, 'w', '█'));
        string message = "_REQUESTED_LEVEL_LOAD_STYLE_NOT_FOUND";
        // Six doublings leave 2^6 = 64 copies of the text.
        for (int i = 0; i < 6; i++)
            message = message + message;

        AddSubView(new SHGUItext(message, 11, 6, 'w').BreakCut(SHGUI.current.resolutionX - 21, SHGUI.current.resolutionY - 12));
    }
}
public class INTERnone : INTERapp
{
    public INTERnone()
    {
        // finished is true from construction, but with no sub-app set Update still counts down
        // delay and calls OnFinish after it.
        finished = true;
    }
}
public class INTERscramble : INTERapp
{
    float mixerSubmasterVolume;
    AudioSource modemSound;
    public INTERscramble()
    {
        AddSubView(new SHGUIscrambrect(0, 0, SHGUI.current.resolutionX - 1, SHGUI.current.resolutionY - 1));
    }
    public override void Update()
    {
        base.Update();
    }
    public override void OnEnter()
    {
        // The loading clip is started only when no object with this name is found.
        if (GameObject.Find("audio: R_Terminal_LoadingC") == null)
        {
            modemSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/Source/R_Terminal_LoadingC"], null, AudioManager.LoadingSoundVolume, AudioManager.Instance.mixerInterfaceLoading, 128, true, true, false);            
        }

        mixerSubmasterVolume = -80;
        AudioManager.Instance.AudioFadeOutSubmasterChannel();

        AudioSource audio = null;
        GameObject _player = GameObject.Find("_Player");
        if (_player != null)
        {
            audio = _player.GetComponent<AudioSource>();
        }
        // The player's AudioSource is stopped only when a _Player object with one is found and it
        // is playing.
        if (audio != null && audio.isPlaying)
        {
            audio.volume = -80;
            audio.Stop();
        }

        base.OnEnter();
    }
}
public class INTERtunnelsIn : INTERapp
{
    public INTERtunnelsIn()
    {
        Debug.Log("tunnelsIn");
        AddSubInterApp(new APPtunnelsgeneric(true));
    }
}
public class INTERtunnelsInLong : INTERapp
{
    public INTERtunnelsInLong()
    {
        AddSubInterApp(new APPtunnelsgeneric(true, true));
    }
}
public class INTERtunnelsOut : INTERapp
{
    public INTERtunnelsOut()
    {
        AddSubInterApp(new APPtunnelsgeneric(false));
    }
}
public class INTERtunnelsOutLong : INTERapp
{
    public INTERtunnelsOutLong()
    {
        AddSubInterApp(new APPtunnelsgeneric(false, true));
    }
}
