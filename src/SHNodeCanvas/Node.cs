/*
 * A node owns its children in order, and each child's Parent is set so that Replace can reach this
 * node. GetNodeWithTag searches depth-first, and ReplaceChild swaps a subtree in the same
 * position.
 */
using System.Collections.Generic;
using NodeCanvas;

namespace SHNodeCanvas
{
	/// <summary>
	/// A node with children. On its own it runs its single child and returns its result.
	/// </summary>
	public class Node : Leaf
	{
		protected readonly List<Leaf> children = new List<Leaf>();

		public Node(Leaf child, bool inverted)
			: this(inverted, null, child)
		{
		}

		protected Node(bool inverted, string tag, params Leaf[] nodes)
			: base(inverted, tag)
		{
			foreach (Leaf child in nodes)
			{
				child.Parent = this;
				children.Add(child);
			}
		}

		protected override Status Run()
		{
			return children[0].Evaluate();
		}

		public override void Reset()
		{
			foreach (Leaf child in children)
			{
				child.Reset();
			}
		}

		public override Leaf GetNodeWithTag(string tag)
		{
			Leaf found = base.GetNodeWithTag(tag);
			// The node's own tag is checked first, then each child in order; the first match wins.
			for (int i = 0; found == null && i < children.Count; i++)
			{
				found = children[i].GetNodeWithTag(tag);
			}
			return found;
		}

		public void ReplaceChild(Leaf oldChild, Leaf newChild)
		{
			int index = children.IndexOf(oldChild);
			// If oldChild is not a direct child, nothing changes.
			if (index >= 0)
			{
				oldChild.Parent = null;
				newChild.Parent = this;
				children[index] = newChild;
			}
		}
	}
}
