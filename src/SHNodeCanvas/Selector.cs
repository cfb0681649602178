using NodeCanvas;

namespace SHNodeCanvas
{
	/// <summary>
	/// Runs its children in order until one succeeds or runs (a sequence: until one fails or runs).
	/// A running child is resumed on the next Evaluate without asking the children before it
	/// again; Reset starts over from the first.
	/// </summary>
	public class Selector : Node
	{
		int current;
		readonly bool sequence;

		public Selector(params Leaf[] nodes)
			: this(false, nodes)
		{
		}

		protected Selector(bool sequence, Leaf[] nodes)
			: base(false, null, nodes)
		{
			this.sequence = sequence;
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
				if ((status == Status.Success) != sequence)
				{
					current = 0;
					return sequence ? Status.Failure : Status.Success;
				}
			}
			current = 0;
			return sequence ? Status.Success : Status.Failure;
		}

		public override void Reset()
		{
			current = 0;
			base.Reset();
		}
	}
}
