// Stand-in for the HOTween plug-in: the settings of a sequence.
namespace Holoville.HOTween
{
	public class SequenceParms
	{
		internal bool autoKill = true;
		internal UpdateType updateType = Holoville.HOTween.UpdateType.Update;

		public SequenceParms AutoKill(bool kill)
		{
			autoKill = kill;
			return this;
		}

		public SequenceParms UpdateType(UpdateType type)
		{
			updateType = type;
			return this;
		}
	}
}
