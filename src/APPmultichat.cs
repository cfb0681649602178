/*
 * Stacks chat windows and other views in one column, each entry moving down by its height. The
 * whole column is then centred on a fixed screen point every frame. views and heights are parallel
 * lists that AddChatElement keeps in step.
 */
using System.Collections.Generic;

public class APPmultichat : SHGUIview
{
	public List<SHGUIview> views;
	public List<int> heights;
	public APPmultichat()
	{
		views = new List<SHGUIview>();
		heights = new List<int>();
	}

	public override void Update()
    {
        base.Update();
        int heightCounter = 0;
		for (int i = 0; i < views.Count; i++)
		{
			if (views[i] is SHGUIguruchatwindow)
			{
				SHGUIguruchatwindow chattransform = (views[i] as SHGUIguruchatwindow);
				chattransform.x = -chattransform.width / 2;
				chattransform.y = heightCounter;
				// A stored height of -1 means the window's own height is used. Other views always
				// add heights[i].
				if (heights[i] == -1)
				{
					heightCounter += chattransform.height;
				}
				else
				{
					heightCounter += heights[i];
				}
			}
			else
			{
				SHGUIview view = views[i];
				view.y = heightCounter;
				heightCounter += heights[i];
			}
		}
		x = 32;
		// The column is centred vertically around row 12. For example, chats 5 and 7 tall sit at
		// rows 0 and 5, giving y = 12 - 6 = 6.
		y = 12 - heightCounter / 2;
	}

	public void AddChatElement(SHGUIview view, int listPosition, int forceHeight = -1)
	{
		// A position of -1 appends. Any other value inserts at that index in both lists, so their
		// entries stay paired.
		if (listPosition == -1)
		{
			views.Add(view);
			heights.Add(forceHeight);
		}
		else
		{
			views.Insert(listPosition, view);
			heights.Insert(listPosition, forceHeight);
		}
		AddSubView(view);
	}

	public override void Redraw(int offx, int offy)
	{
		if (hidden)
			return;

		base.Redraw(offx, offy);
	}
}
