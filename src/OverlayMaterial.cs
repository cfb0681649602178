// The values index OverlayQueue's default material list, so their order is that list's order.
public enum OverlayMaterial
{
	Default,
	Custom,
	Add,
	Multiply,
	Blur,
	Bloom
}
