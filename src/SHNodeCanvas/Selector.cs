using NodeCanvas;

namespace SHNodeCanvas
{
	/// <summary>
	/// Runs its children in order until one succeeds or runs. A running child is resumed on the next
	/// Evaluate without asking the children before it again; Reset starts over from the first.
	/// </summary>
	public class Selector : Node
	{
		int current;

		public Selector(params Leaf[] nodes)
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
				if (status == Status.Success)
				{
					current = 0;
					return status;
				}
			}
			current = 0;
			return Status.Failure;
		}

		public override void Reset()
		{
			current = 0;
			base.Reset();
		}
	}
}
