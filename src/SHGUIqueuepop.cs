using UnityEngine;

//Pops the queue from within the GUIView
public class SHGUIqueuepop : SHGUIview {
    public float delay;
    public SHGUIqueuepop(float delay = 0f){
        this.delay = delay;
    }

    public override void Update()
    {
        base.Update();
        // Schedules the pop on the first Update, then removes itself.
        SHGUI.current.SetDelayedQueuePop(delay);
        KillInstant();
    }

}
