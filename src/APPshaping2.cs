/// <summary>
/// Plays a wipe transition over the screen using a grid that holds one countdown value per
/// character cell. Two cursors stamp a start value into the grid: one walks down each column from
/// the left edge, and the other walks up each column from the right edge. Every step then lowers
/// each positive cell by one. Once the view's fade is nearly complete, Update runs these steps on a
/// short timer. Redraw shows live cells as glitch characters and spent cells as blanks, and leaves
/// unstamped cells to the views below. When the left cursor gets far enough across, the view sets
/// the hidden flag on AppAsciiGame.Instance and then kills itself.
/// </summary>
public class APPshaping2 : SHGUIview
{
    public APPshaping2()
    {
        this.width = SHGUI.current.resolutionX;
        this.height = SHGUI.current.resolutionY;
        // -1 marks cells that have never been stamped. DrawCells skips them, so the views
        // underneath still show through there.
        this.ClearCells(ref this.cells);
        this.allowCursorDraw = true;
        this.dontDrawViewsBelow = false;
        this.X1 = 0;
        this.Y1 = 0;
        // The right cursor starts one column past the last one, and SetCell drops those writes.
        // Its first visible stamp comes only after it wraps to column resolutionX - 1.
        this.X2 = SHGUI.current.resolutionX;
        this.Y2 = SHGUI.current.resolutionY;
    }

    private void ClearCells(ref int[] C)
    {
        C = new int[this.width * this.height];
        for (int i = 0; i < this.width; i++)
        {
            for (int j = 0; j < this.height; j++)
            {
                C[i + j * this.width] = -1;
            }
        }
    }

    private void SetCell(ref int[] C, int x, int y, int value)
    {
        if (x < 0 || x >= this.width || y < 0 || y >= this.height)
        {
            return;
        }
        C[x + y * this.width] = value;
    }

    private int GetCell(int[] C, int x, int y)
    {
        if (x < 0 || x >= this.width || y < 0 || y >= this.height)
        {
            // Reads outside the grid return 0. Callers treat that as a spent cell.
            return 0;
        }
        return C[x + y * this.width];
    }

    public override void Update()
    {
        base.Update();
        if (this.fade >= 0.99f)
        {
            this.delay -= UnityEngine.Time.unscaledDeltaTime;
            if (this.delay < 0f)
            {
                // The delay is reset rather than accumulated, so at most one batch of two steps
                // runs per frame, however long the frame took.
                this.delay = 0.016f;
                for (int i = 0; i < 2; i++)
                {
                    this.StepShaping();
                }
            }
            // The left cursor moves one column every resolutionY + 1 steps. If resolutionY were
            // 24, reaching column 30 would take 750 steps, which is 375 batches.
            if (this.X1 >= 30)
            {
                AppAsciiGame.Instance.hidden = true;
            }
            if (this.X1 > 32)
            {
                this.Kill();
            }
        }
    }

    public void StepShaping()
    {
        // The stamp happens before the decay pass in the same step. With limit 24, a stamped cell
        // reads 23 when this step ends, reaches 0 twenty-three steps later and then stays blank.
        this.SetCell(ref this.cells, this.X1, this.Y1, this.limit);
        this.Y1++;
        // Y1 may equal resolutionY, a row that SetCell ignores. Each column therefore takes
        // resolutionY + 1 steps.
        if (this.Y1 > SHGUI.current.resolutionY)
        {
            this.X1++;
            this.Y1 = 0;
        }
        this.SetCell(ref this.cells, this.X2, this.Y2, this.limit);
        this.Y2--;
        if (this.Y2 < 0)
        {
            this.X2--;
            this.Y2 = SHGUI.current.resolutionY;
        }
        for (int i = 0; i < SHGUI.current.resolutionX; i++)
        {
            for (int j = 0; j < SHGUI.current.resolutionY; j++)
            {
                int cell = this.GetCell(this.cells, i, j);
                if (cell > 0)
                {
                    this.SetCell(ref this.cells, i, j, this.GetCell(this.cells, i, j) - 1);
                }
            }
        }
    }

    public override void Redraw(int offx, int offy)
    {
        base.Redraw(offx, offy);
        this.DrawCells(this.cells);
    }

    private void DrawCells(int[] C)
    {
        for (int i = 0; i < this.width; i++)
        {
            for (int j = 0; j < this.height; j++)
            {
                char c = ' ';
                char c2 = 'w';
                int cell = this.GetCell(C, i, j);
                // Cells still at -1 match neither branch and leave the screen untouched.
                if (cell > 0)
                {
                    c = StringScrambler.GetGlitchChar();
                    SHGUI.current.SetPixelFront(c, i, j, c2);
                    SHGUI.current.SetPixelBack(c, i, j, c2);
                }
                else if (cell == 0)
                {
                    c = ' ';
                    SHGUI.current.SetPixelFront(c, i, j, c2);
                    SHGUI.current.SetPixelBack(c, i, j, c2);
                }
            }
        }
    }

    public override void ReactToInputKeyboard(SHGUIinput key)
    {
    }

    private int[] cells;
    private int[] cells2;
    private int width;
    private int height;
    private float delay;
    private int limit = 24;
    private int X1;
    private int Y1;
    private int X2;
    private int Y2;
}
