// Stand-in for the NodeCanvas plug-in: the component that runs its behaviour tree on its object, one tick a frame, until stopped.
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.BehaviourTrees
{
	public class BehaviourTreeOwner : MonoBehaviour
	{
		public BehaviourTree behaviour;
		bool running = true;

		public void StopBehaviour()
		{
			running = false;
		}

		void Update()
		{
			if (running && behaviour != null)
			{
				behaviour.Tick(this, GetComponent<Blackboard>());
			}
		}
	}
}
