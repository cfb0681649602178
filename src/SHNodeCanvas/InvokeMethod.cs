using System;
using NodeCanvas;

namespace SHNodeCanvas
{
	/// <summary>
	/// Calls a method and succeeds.
	/// </summary>
	public class InvokeMethod : Leaf
	{
		readonly Action method;

		public InvokeMethod(Action method)
			: base(false, null)
		{
			this.method = method;
		}

		protected override Status Run()
		{
			method();
			return Status.Success;
		}
	}
}
