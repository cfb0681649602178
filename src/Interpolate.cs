public static class Interpolate
{
	public enum EaseType
	{
		Linear
	}

	// Returns the value at elapsedTime of the way from start to end, which takes duration.
	public delegate float Function(float start, float end, float elapsedTime, float duration);

	public static Function Ease(EaseType type)
	{
		return Linear;
	}

	static float Linear(float start, float end, float elapsedTime, float duration)
	{
		return start + (end - start) * (elapsedTime / duration);
	}
}
