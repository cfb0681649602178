/*
 * Shows a two-line yes/no menu with a red bar under the highlighted row. Up and down move the
 * highlight, and enter closes the menu and runs the matching callback. Callbacks are attached
 * afterwards with the chainable SetOnYes and SetOnNo. When no callback is set, enter only closes
 * the menu.
 */
using System;

/// <summary>
/// interface featuring simple choice between yes / no 
/// </summary>
public class SHGUIsimplechoice : SHGUIview
{
    private SHGUItext yesView;
    private SHGUItext noView;

    private Action CustomOnYes = null;
    private Action CustomOnNo = null;

    /// <summary>
    /// 0 selects yes and 1 selects no. ReactToInputKeyboard clamps it to this range.
    /// </summary>
    private int highlightPosition = 0;

    public SHGUIsimplechoice(int x, int y)
    {
        string text = "SHGUIview.01.YES".T();
        // Subtracting half the label length centres each label on column 0. Yes sits on row 0 and
        // no on row 1.
        this.yesView = new SHGUItext(text, 0 - text.Length / 2, 0, 'w', false);

        text = "SHGUIview.02.NO".T();
        this.noView = new SHGUItext(text, 0 - text.Length / 2, 1, 'w', false);

        this.AddSubView(this.yesView);
        this.AddSubView(this.noView);
    }

    public override void Update()
    {
        base.Update();
    }

    public override void Redraw(int offx, int offy)
    {
        // Subviews draw first, so the bar goes onto the back layer behind the already drawn
        // labels.
        base.Redraw(offx, offy);

        if (fade < 0.99f)
            return;

        // The bar covers columns offx-40 through offx+39, 80 cells in all.
        int span = 40;

        for (int i = -span; i < span; i++)
        {
            // The row is offy + yesView.y + highlightPosition + 1, so it moves down one line when
            // no is highlighted.
            SHGUI.current.SetPixelBack('█', offx + i, offy + this.yesView.y + this.highlightPosition + 1, 'r');
        }
    }

    public override void ReactToInputKeyboard(SHGUIinput key)
    {
        if (key == SHGUIinput.enter)
        {
            if (highlightPosition == 0)
            {
                if (this.CustomOnYes == null)
                {
                    Kill();
                }
                else
                {
                    // Kill runs before the callback, so the callback runs after this menu has been
                    // dismissed.
                    Kill();
                    this.CustomOnYes.Invoke();
                }
            }
            else if (highlightPosition == 1)
            {
                if (this.CustomOnNo == null)
                {
                    Kill();
                }
                else
                {
                    Kill();
                    this.CustomOnNo.Invoke();
                }
            }
        }

        if (key == SHGUIinput.down)
            highlightPosition++;

        if (key == SHGUIinput.up)
            highlightPosition--;

        // Clamping keeps repeated presses at either end from moving the highlight out of range.
        if(highlightPosition > 1)
            highlightPosition = 1;

        if (highlightPosition < 0)
            highlightPosition = 0;

        base.ReactToInputKeyboard(key);
    }

    public SHGUIsimplechoice SetOnYes(Action action)
    {
        this.CustomOnYes = action;
        return this;
    }

    public SHGUIsimplechoice SetOnNo(Action action)
    {
        this.CustomOnNo = action;
        return this;
    }
}
