/*
 * ActivateInteractiveObjectAfterPlaycount enables a sibling InteractiveObject at Start once the
 * level has been played playcount times. After five frames and one unscaled second, it queues an
 * unlock uptitle if that count is met, then removes itself. ActivatorInteractiveObject activates
 * its target object and marks itself used.
 */
using System;
using UnityEngine;

public class ActivateInteractiveObjectAfterPlaycount : MonoBehaviour
{
    private void Start()
    {
        if (LevelSetup.CurrentLevelPlayCount >= this.playcount)
        {
            this.ActivateObject();
        }
    }

    private void Update()
    {
        // The stages run in order: the delay only starts counting down after five Update calls.
        this.counter--;
        if (this.counter > 0)
        {
            return;
        }
        this.delay -= Time.unscaledDeltaTime;
        if (this.delay > 0f)
        {
            return;
        }
        if (LevelSetup.CurrentLevelPlayCount >= this.playcount)
        {
            this.ShowInstruction();
        }
        // Destroys only this component, whether or not the instruction was shown.
        UnityEngine.Object.Destroy(this);
    }

    private void ActivateObject()
    {
        InteractiveObject component = base.gameObject.GetComponent<InteractiveObject>();
        if (component != null)
        {
            component.enabled = true;
        }
    }

    private void ShowInstruction()
    {
        InteractiveObject component = base.gameObject.GetComponent<InteractiveObject>();
        if (component != null)
        {
            // An empty or null customUnlockText falls back to the default message.
            if (string.IsNullOrEmpty(this.customUnlockText))
            {
                TextManager.AddUptitleToQueue("hack into a terminal to skip level");
            }
            else
            {
                TextManager.AddUptitleToQueue(this.customUnlockText);
            }
            TextManager.THIS.LoopUptitles = false;
        }
    }

    public int playcount = 3;

    public string customUnlockText = string.Empty;

    private float delay = 1f;

    private int counter = 5;
}

public class ActivatorInteractiveObject : InteractiveObject
{
    public override void Activate()
    {
        if (this.ObjectToActivate != null)
        {
            this.ObjectToActivate.SetActive(true);
            this.Used = true;
        }
        // Used becomes true even when ObjectToActivate is null.
        this.Used = true;
    }

    public GameObject ObjectToActivate;
}
