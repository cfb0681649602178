/// <summary>
/// Declares a view type with no behavior beyond its base view.
/// </summary>
public class SHGUITextManagerView : SHGUIview
{
	public SHGUITextManagerView()
	{
	}
}
