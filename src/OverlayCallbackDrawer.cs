/// <summary>
/// A one-value enum: None is its only choice and its default.
/// </summary>
public enum OverlayCallbackDrawer
{
	None
}
