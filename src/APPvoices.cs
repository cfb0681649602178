/*
 * Stacks 30 chat slots three rows apart and scrolls them together with an eased vertical offset.
 * Callers put a chat window into a slot by index, which replaces any window already there, and
 * then poll whether slots have finished. ScrollToPosition sets the offset goal, and Update moves
 * toward it on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class APPvoices : SHGUIview
{
    public List<SHGUIchatpositioner> views;

    public bool drawBlackBack = true;

    float floatyOffy = 1f;
    float floatyOffyGoal = 1f;

    public APPvoices()
    {
        x = SHGUI.current.GetCenterX("") - 1;
        views = new List<SHGUIchatpositioner>();
        // All 30 slots are created up front, so valid positions are 0 to 29.
        for (int i = 0; i < 30; i++)
        {
            SHGUIchatpositioner pos = new SHGUIchatpositioner(SHGUIchatposition.CenterOnlyX);
            SHGUIguruchatwindow chat = new SHGUIguruchatwindow(null);
            chat.SetContent("^Fr^Cr");
            chat.SetWidth(64);
            chat.showInstructions = false;
            chat.y = -(int)Mathf.Round(floatyOffy) + i * 3;
            views.Add(pos);
            AddSubView(pos);
        }
    }

    /// <summary>
    /// Slots without a chat count as finished, so if no slot holds a chat the result is true.
    /// </summary>
    public bool IsFinished()
    {
        bool fin = true;
        for (int i = 0; i < views.Count; i++)
        {
            if (views[i].chat != null)
            {
                if (!views[i].chat.finished)
                {
                    fin = false;
                }
            }
        }
        return fin;
    }

    public bool IsPositionFinished(int position)
    {
        if (views[position] == null)
            return true;
        if (views[position].chat == null)
            return true;
        return views[position].chat.finished;
    }

    public override void Update()
    {
        base.Update();

        // Moves a tenth of the remaining gap on each update: heading from 1 toward 21, the offset
        // goes to 3, then 4.8, and so on.
        floatyOffy += (floatyOffyGoal - floatyOffy) / 10f;

        for (int i = 0; i < views.Count; i++)
        {
            views[i].y = -(int)Mathf.Round(floatyOffy) + i * 3;
        }
    }

    public SHGUIchatpositioner DisplayContentAtPosition(string content, bool interactive, int position, int width = 64)
    {
        if (fadingOut)
            return null;
        // An index outside the list's range throws from the list indexer.
        SHGUIchatpositioner pos = views[position];
        SHGUIguruchatwindow chat = new SHGUIguruchatwindow(null);
        chat.SetContent(content);
        if (interactive)
        {
            chat.SetInteractive();
        }
        chat.showInstructions = interactive;
        chat.SetWidth(width);
        chat.y = -(int)Mathf.Round(floatyOffy) + position * 3;
        if (pos.chat != null)
        {
            // The old chat is killed before the new one is added to the slot.
            pos.chat.Kill();
        }
        pos.AddChat(chat);
        return pos;
    }

    public void ScrollToPosition(float position, bool instant = false)
    {
        // Three rows per slot, minus 10: position 5 gives a goal of 5, which puts slot 5 (base row
        // 15) at row 10.
        floatyOffyGoal = position * 3 - 10;
        if (instant)
            floatyOffy = floatyOffyGoal;
    }

    public override void Redraw(int offx, int offy)
    {
        if (hidden)
            return;
        base.Redraw(offx, offy);
    }
}
