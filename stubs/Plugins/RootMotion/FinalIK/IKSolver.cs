// Stand-in for the Final IK plug-in: solvers keep their weights and targets; a step pulls effector bones toward their goals.
using UnityEngine;

namespace RootMotion.FinalIK
{
	public class IKSolver
	{
		public Vector3 IKPosition;
		public float IKPositionWeight = 1f;
		public bool DoUpdate;

		public void SetIKPositionWeight(float weight)
		{
			IKPositionWeight = Mathf.Clamp(weight, 0f, 1f);
		}

		public void Update()
		{
			if (!DoUpdate) return;
			OnUpdate();
		}

		protected virtual void OnUpdate()
		{
		}
	}

	public class IKEffector
	{
		public Transform bone;
		public Transform target;
		public Vector3 position;
		public float positionWeight;
		public float rotationWeight;

		public void Solve(float masterWeight)
		{
			if (bone == null) return;
			if (target != null) position = target.position;

			float weight = positionWeight * masterWeight;
			if (weight <= 0f) return;
			// Only this bone moves, straight toward the goal, and rotationWeight is ignored; Final
			// IK's solver bends the whole body to reach it.
			bone.position = Vector3.Lerp(bone.position, position, weight);
		}
	}

	public class IKSolverFullBodyBiped : IKSolver
	{
		public IKEffector leftHandEffector = new IKEffector();
		public IKEffector rightHandEffector = new IKEffector();

		protected override void OnUpdate()
		{
			leftHandEffector.Solve(IKPositionWeight);
			rightHandEffector.Solve(IKPositionWeight);
		}
	}
}
