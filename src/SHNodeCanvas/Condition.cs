using System;
using NodeCanvas;

namespace SHNodeCanvas
{
	/// <summary>
	/// Succeeds when the check gives the expected value, fails otherwise.
	/// </summary>
	public class Condition : Leaf
	{
		readonly Func<bool> check;
		readonly bool expected;

		public Condition(Func<bool> check, bool expected)
			: base(false, null)
		{
			this.check = check;
			this.expected = expected;
		}

		protected override Status Run()
		{
			return check() == expected ? Status.Success : Status.Failure;
		}
	}
}
