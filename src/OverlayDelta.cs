/// <summary>
/// A two-way choice, Scaled or Unscaled, where Scaled is the default (0).
/// </summary>
public enum OverlayDelta
{
	Scaled,
	Unscaled
}
