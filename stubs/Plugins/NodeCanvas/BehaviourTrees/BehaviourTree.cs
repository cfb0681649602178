// Stand-in for the NodeCanvas plug-in: a behaviour tree graph; its first node is the root, and a tree with no nodes fails.
using System.Collections.Generic;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.BehaviourTrees
{
	public class BehaviourTree
	{
		public readonly List<BTNode> allNodes = new List<BTNode>();

		public Status Tick(Component agent, Blackboard blackboard)
		{
			return allNodes.Count > 0 ? allNodes[0].Execute(agent, blackboard) : Status.Failure;
		}
	}

	public abstract class BTNode
	{
		public abstract Status Execute(Component agent, Blackboard blackboard);
	}
}
