using NodeCanvas;

namespace SHNodeCanvas
{
	/// <summary>
	/// One node of the code-built behaviour tree. A bare leaf does nothing and fails; it can stand
	/// as a tagged placeholder that Replace swaps for another subtree. An inverted leaf swaps
	/// Success and Failure.
	/// </summary>
	public class Leaf
	{
		public string Tag { get; private set; }

		public Node Parent { get; set; }

		readonly bool inverted;

		public Leaf(bool inverted, string tag)
		{
			this.inverted = inverted;
			Tag = tag;
		}

		public Status Evaluate()
		{
			Status status = Run();
			if (inverted && status == Status.Success)
			{
				return Status.Failure;
			}
			if (inverted && status == Status.Failure)
			{
				return Status.Success;
			}
			return status;
		}

		protected virtual Status Run()
		{
			return Status.Failure;
		}

		/// <summary>
		/// Forgets any running child, so the next Evaluate starts from the first one.
		/// </summary>
		public virtual void Reset()
		{
		}

		public virtual Leaf GetNodeWithTag(string tag)
		{
			return Tag == tag ? this : null;
		}

		/// <summary>
		/// Puts another subtree in this leaf's place. A leaf with no parent is the root and stays.
		/// </summary>
		public void Replace(Leaf other)
		{
			if (Parent != null)
			{
				Parent.ReplaceChild(this, other);
			}
		}
	}
}
