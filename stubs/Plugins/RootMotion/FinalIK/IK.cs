// Stand-in for the Final IK plug-in: IK components hold their solver, which runs only when the game steps it.
using UnityEngine;

namespace RootMotion.FinalIK
{
	public abstract class IK : MonoBehaviour
	{
		public abstract IKSolver GetIKSolver();
	}

	public class FullBodyBipedIK : IK
	{
		public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped();

		public override IKSolver GetIKSolver()
		{
			return solver;
		}
	}

	public class GrounderFBBIK : MonoBehaviour
	{
	}
}
