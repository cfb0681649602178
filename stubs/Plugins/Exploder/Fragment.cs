// Stand-in for the Exploder plug-in: a pooled fragment object that the game fills with a cut piece.
using UnityEngine;

namespace Exploder
{
	public class Fragment : MonoBehaviour
	{
		public MeshFilter meshFilter;
		public MeshRenderer meshRenderer;
		public BoxCollider boxCollider;
		public Rigidbody rigidBody;
		public bool visible;

		public void Activate()
		{
			gameObject.SetActive(true);
		}

		public void Deactivate()
		{
			gameObject.SetActive(false);
		}
	}
}
