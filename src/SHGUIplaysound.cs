/*
 * Plays its sound through SHGUI.current on its first Update, then removes itself with KillInstant.
 */
using UnityEngine;

public class SHGUIplaysound : SHGUIview
{
    public SHGUIsound sound;
    bool playedSound = false;

    public SHGUIplaysound(SHGUIsound sound){
        this.sound = sound;
    }

    public override void Update()
    {
        base.Update();

        if(!playedSound){
            // The flag is set before playing, so a later Update cannot play the sound again.
            playedSound = true;
            SHGUI.current.PlaySound(sound);
            KillInstant();
            return;
        }
    }

}
