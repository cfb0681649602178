/*
 * Draws a row of glitch characters that thins out as currentProgress falls. Once it reaches zero,
 * the row gives way to an info text. Reset refills every position and hides the bar, and Show
 * reveals it. Each Redraw randomly drops positions down to currentProgress times length. When
 * progress is near zero and no positions remain, PunchIn shows the text once.
 */
using System.Collections.Generic;
using UnityEngine;

public class SHGUIscramblebar : SHGUIview {
    public int length = 32;
    public float currentProgress;
    public bool drawInfo = false;
    List<int> Positions;
    SHGUItext infoText;

    bool punchOnce;

    public SHGUIscramblebar(int X, int Y, int length){
        Init();
        this.x=X;
        this.y=Y;

        this.length = length;

        string hotswitch = "SHGUIscramblebar.01.HOTSWITCH_READY".T();
        infoText = new SHGUItext(hotswitch, hotswitch.Length/2+1, 0, 'w', false);
        infoText.dontDrawViewsBelow = false;
        infoText.interactable = false;
        infoText.allowCursorDraw = false;
        // The text is a subview, so base.Redraw draws it even while the bar itself is skipped.
        AddSubView(infoText);
        infoText.hidden = true;

        Reset();
    }

    public override void Update()
    {
        base.Update();
    }

    public override void Redraw(int offx, int offy)
    {
        base.Redraw(offx,offy);

        if(hidden){
            return;
        }

        if(drawInfo){
            return;
        }

        // punchOnce limits PunchIn to once per Reset. drawInfo then stops bar drawing until the
        // next Reset.
        if(currentProgress < 0.001f && Positions.Count==0 && punchOnce){
            PunchIn();
            punchOnce = false;
            return;
        }

        // With progress 0.5 and length 32, ammo is 16, so a full list loses 16 random positions.
        // The clamp keeps the count at zero when progress rises, so positions only return through
        // Reset.
        int ammo = (int)(currentProgress * length);
        int removeAmount = Mathf.Clamp(Positions.Count - ammo,0,Positions.Count);
        for(int i=0; i< removeAmount; i++){
            Positions.RemoveAt(Random.Range(0,Positions.Count));
        }

        char outC;
        for(int i=0; i< length; i++){
            if(Positions.Contains(i)){                     
                outC = StringScrambler.GetGlitchChar();
                SHGUI.current.SetPixelFront(outC, x+i, y, 'w');
            }
        }
    }

    public void Reset(){
        infoText.hidden = true;
        drawInfo = false;
        Positions = new List<int>();
        for(int i=0; i< length; i++){
            Positions.Add(i);
        }
        punchOnce = true;

        // After Reset the bar stays hidden until Show is called.
        hidden = true;
        fade = 0;
    }

    public void PunchIn(){
        drawInfo = true;
        infoText.hidden = false;
    }

    public void Show(){
        hidden = false;
        fade = 1f;
    }


}
