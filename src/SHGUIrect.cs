/*
 * Fills a rectangle of cells with one character and color on the front layer, the back layer or
 * both, chosen by mode. Redraw derives the drawn bounds from fade, then passes the offset on to
 * base.Redraw.
 */
using UnityEngine;

//a filled box
public class SHGUIrect : SHGUIview {
    public int startx, starty, endx, endy;
    public char c;
    public int mode; //0 front, 1 back, 2 both

    public SHGUIrect(int Startx, int Starty, int Endx, int Endy, char Col='0', char C=' ', int Mode =2){
        Init();
        startx=Startx;
        starty=Starty;
        endx=Endx;
        endy=Endy;
        SetColor(Col);
        c=C;
        mode=Mode;
    }

    /// <summary>
    /// Returns this so the call can be chained after the constructor.
    /// </summary>
    public SHGUIrect SetChar(char fillChar){
        c = fillChar;
        return this;
    }

    public override void Redraw(int offx,int offy)
    {
        if(hidden){
            return;
        }

        // At fade 1 the loops cover startx..endx inclusive. When fade is below 1 the start moves
        // right and the end moves left, so the area narrows. For example, with startx 0, endx 10
        // and fade 0.5, both bounds are 5, giving one column. At fade 0 the start passes the end
        // and nothing is drawn.
        int startxx = (int)(startx+ (endx * (1f-fade)))  +offx;
        int trueendx = (int)(endx * fade)  +offx;
        int startyy = (int)(starty+ (endy * (1f-fade)))  +offy;
        int trueendy = (int)(endy * fade)  + offy;

            for(int xs=startxx; xs<= trueendx; xs++){
                for(int ys=startyy; ys<= trueendy; ys++){
                    if(mode==0 || mode==2){
                        SHGUI.current.SetPixelFront(c, xs, ys, color);
                    }
                    if(mode==1 || mode==2){
                        SHGUI.current.SetPixelBack(c, xs, ys, color);
                    }
                }
            }

        // Subviews are drawn at this view's x, y plus the parent offset.
        base.Redraw(x+offx,y+offy);
    }
}
