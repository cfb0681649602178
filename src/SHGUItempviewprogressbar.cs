/*
 * Shows the progress of a parent SHGUItempview as a frameless bar. Each Update copies the parent's
 * progress into the bar and snaps values near either end. A force flag can override the value, but
 * only while the view has a parent.
 */
using UnityEngine;

/// <summary>
/// class that allows you to link progress bar to SHGUItempview
/// </summary>
public class SHGUItempviewprogressbar : SHGUIview
{
    public SHGUIprogressbar bar;

    /// <summary>
    /// When set, forceValue replaces the value read from the parent.
    /// </summary>
    public bool force;
    public float forceValue;

    public SHGUItempviewprogressbar(int X, int Y, int length)
    {
        Init();
        this.x = X;
        this.y = Y;

        bar = new SHGUIprogressbar(0, 0, length, string.Empty, string.Empty);
        bar.SetFrameHidden(true);
        bar.SetStyle("z█z░z█");
        AddSubView(bar);
    }

    public override void Update()
    {
        if (this.parent != null)
        {
            SHGUItempview story = this.parent as SHGUItempview;
            if (story != null)
            {
                this.bar.currentProgress = story.GetCurrentProgress();
                // Snaps the ends: 0.05 becomes -1, 0.95 becomes 1, and 0.5 stays 0.5.
                if (this.bar.currentProgress < 0.1f)
                    this.bar.currentProgress = -1f;

                if (this.bar.currentProgress > 0.9f)
                    this.bar.currentProgress = 1.0f;
            }

            // This sits inside the parent check, so forcing has no effect on an unparented view.
            if (this.force)
                this.bar.currentProgress = this.forceValue;
        }

        base.Update();
    }
}
