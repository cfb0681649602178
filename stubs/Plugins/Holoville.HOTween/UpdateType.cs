// Stand-in for the HOTween plug-in: which frame-loop step advances a tween, and in which time.
namespace Holoville.HOTween
{
	public enum UpdateType
	{
		Update,
		FixedUpdate,
		TimeScaleIndependentUpdate,
		Normal = Update
	}
}
