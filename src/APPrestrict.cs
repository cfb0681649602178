/// <summary>
/// Temporary view that turns on restricted GUI access and hides the cursor.
/// </summary>
public class APPrestrict : SHGUItempview
{
	float timer;
	int counter;

	public APPrestrict():base(0)
	{
		allowCursorDraw = false;
		SHGUI.current.RestrictedAccess = true;
	}
}
