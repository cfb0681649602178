using NodeCanvas;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;

namespace SHNodeCanvas
{
	/// <summary>
	/// The slot, tagged "NodeCanvasBehaviourTree", where a NodeCanvas tree made in a level runs
	/// inside the code tree. It fails while no tree is connected.
	/// </summary>
	public class NodeCanvasBehaviourTree : Leaf
	{
		public BehaviourTreeOwner BehaviourTreeOwner { get; set; }

		public Blackboard Blackboard { get; set; }

		public BehaviourTree BehaviourTree { get; set; }

		public NodeCanvasBehaviourTree()
			: base(false, "NodeCanvasBehaviourTree")
		{
		}

		protected override Status Run()
		{
			if (BehaviourTree == null)
			{
				return Status.Failure;
			}
			return BehaviourTree.Tick(BehaviourTreeOwner, Blackboard);
		}

		public void Remove()
		{
			BehaviourTree = null;
			BehaviourTreeOwner = null;
			Blackboard = null;
		}
	}
}
