/// <summary>
/// The four ways an image may be placed on the screen, one per member.
/// </summary>
public enum ImageScreenMode
{
	Crop,
	Fill,
	Stretch,
	CustomRect
}
