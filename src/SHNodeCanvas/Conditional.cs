using System;
using NodeCanvas;

namespace SHNodeCanvas
{
	/// <summary>
	/// Guards its child: the check is asked on every Evaluate, also while the child runs. When it
	/// does not give the expected value the child is reset and the node fails.
	/// </summary>
	public class Conditional : Node
	{
		readonly Func<bool> check;
		readonly bool expected;

		public Conditional(Func<bool> check, bool expected, Leaf child)
			: base(false, null, child)
		{
			this.check = check;
			this.expected = expected;
		}

		protected override Status Run()
		{
			if (check() != expected)
			{
				Reset();
				return Status.Failure;
			}
			return base.Run();
		}
	}
}
