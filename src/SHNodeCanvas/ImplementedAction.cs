using System;
using NodeCanvas;

namespace SHNodeCanvas
{
	/// <summary>
	/// Runs an action that reports its own Running, Success or Failure.
	/// </summary>
	public class ImplementedAction : Leaf
	{
		readonly Func<Status> action;

		public ImplementedAction(Func<Status> action)
			: base(false, null)
		{
			this.action = action;
		}

		protected override Status Run()
		{
			return action();
		}
	}
}
