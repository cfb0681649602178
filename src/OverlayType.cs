/// <summary>
/// Four kinds: Text, Image, Movie or TextMeshPro, with Text as the default.
/// </summary>
public enum OverlayType
{
	Text,
	Image,
	Movie,
	TextMeshPro
}
