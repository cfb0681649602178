using NodeCanvas;

namespace SHNodeCanvas
{
	/// <summary>
	/// Runs its children in order while they succeed; the first that fails fails the sequence. A
	/// running child is resumed on the next Evaluate; Reset starts over from the first.
	/// </summary>
	public class Sequencer : Node
	{
		int current;

		public Sequencer(params Leaf[] nodes)
			: base(false, null, nodes)
		{
		}

		protected override Status Run()
		{
			for (int i = current; i < children.Count; i++)
			{
				Status status = children[i].Evaluate();
				if (status == Status.Running)
				{
					current = i;
					return status;
				}
				if (status != Status.Success)
				{
					current = 0;
					return Status.Failure;
				}
			}
			current = 0;
			return Status.Success;
		}

		public override void Reset()
		{
			current = 0;
			base.Reset();
		}
	}
}
