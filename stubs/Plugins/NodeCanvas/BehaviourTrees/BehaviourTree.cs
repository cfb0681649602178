// Stand-in for the NodeCanvas plug-in: a behaviour tree graph. Its nodes come from a level's graph asset, which is not
// here, so a tree has none, and a tree with no nodes fails.
using System.Collections.Generic;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.BehaviourTrees
{
	public class BehaviourTree
	{
		public readonly List<object> allNodes = new List<object>();

		public Status Tick(Component agent, Blackboard blackboard)
		{
			return Status.Failure;
		}
	}
}
