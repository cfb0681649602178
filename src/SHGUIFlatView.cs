/*
 * Merges whatever its children drew into one text element. After the children redraw, the
 * Width×Height region of the front buffer is read back cell by cell into a text string and a
 * matching color string. These are drawn again as this view's own text, so the whole area follows
 * this view's fade.
 */
using System.Text;

public class SHGUIFlatView : SHGUItext
{
	public int Width;

	public int Height;

	public bool HasDrawingFinished;

	private StringBuilder flatTextBuilder = new StringBuilder();

	private StringBuilder flatColorsBuilder = new StringBuilder();

	private string colorString = string.Empty;

	public SHGUIFlatView(int aX, int aY, int aWidth, int aHeight)
		: base(string.Empty, 0, 0, 'w', false)
	{
		Width = aWidth;
		Height = aHeight;
		x = aX;
		y = aY;
		color = 'z';
	}

	public override void Redraw(int offx, int offy)
	{
		if (hidden)
		{
			return;
		}
		for (int i = 0; i < children.Count; i++)
		{
			children[i].Redraw(offx + x, offy + y);
		}
		CollectTextAndColor(x + offx, y + offy);
		SHGUI.current.DrawText(text, x + offx, y + offy, color, fade, backColor, DrawSpaces, true);
		// Per-cell colors are laid back only when the view is fully faded in; mid-fade, the text
		// is drawn with this view's single color.
		if (fade > 0.99f)
		{
			SHGUI.current.FillSpaceWithColors(colorString, x + offx, y + offy, 1f, DrawSpaces, true);
		}
	}

	private void CollectTextAndColor(int startX, int startY)
	{
		// Setting Length to zero empties the reused builders. Each row ends with '\n' in both
		// strings, so text and colors stay aligned.
		flatTextBuilder.Length = 0;
		flatColorsBuilder.Length = 0;
		for (int i = startY; i < startY + Height; i++)
		{
			for (int j = startX; j < startX + Width; j++)
			{
				flatTextBuilder.Append(SHGUI.current.GetPixelFront(j, i));
				flatColorsBuilder.Append(SHGUI.current.GetColorFront(j, i));
			}
			flatTextBuilder.Append('\n');
			flatColorsBuilder.Append('\n');
		}
		text = flatTextBuilder.ToString();
		colorString = flatColorsBuilder.ToString();
	}
}
