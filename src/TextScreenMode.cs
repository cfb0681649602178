/// <summary>
/// Screen modes for text; Stretch is the only value.
/// </summary>
public enum TextScreenMode
{
	Stretch
}
