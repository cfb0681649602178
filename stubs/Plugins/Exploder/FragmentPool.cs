// Stand-in for the Exploder plug-in: keeps a pool of inactive fragment objects.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Exploder
{
	public enum DeactivateOptions
	{
		None
	}

	public enum FadeoutOptions
	{
		None
	}

	public class FragmentPool : MonoBehaviour
	{
		private static FragmentPool instance;

		public List<Fragment> Pool = new List<Fragment>();
		public DeactivateOptions deactivateOptions;
		public FadeoutOptions fadeoutOptions;
		public float deactivateTimeout;

		public static FragmentPool Instance
		{
			get
			{
				if (instance == null)
					instance = new GameObject("FragmentRoot").AddComponent<FragmentPool>();
				return instance;
			}
		}

		// Fills the pool up to the given number of fragments.
		public void Allocate(int count, bool meshColliders)
		{
			// meshColliders is ignored here and each fragment gets a BoxCollider, whereas Exploder
			// gives fragments mesh colliders when it is true.
			Pool.RemoveAll(f => f == null);
			while (Pool.Count < count)
				Pool.Add(NewFragment());
		}

		public void SetDeactivateOptions(DeactivateOptions deactivate, FadeoutOptions fadeout, float timeout)
		{
			deactivateOptions = deactivate;
			fadeoutOptions = fadeout;
			deactivateTimeout = timeout;
		}

		public List<Fragment> GetAvailableFragments(int count)
		{
			return Pool.Where(f => f != null && !f.gameObject.activeSelf).Take(count).ToList();
		}

		private Fragment NewFragment()
		{
			GameObject go = new GameObject("fragment");
			go.transform.parent = transform;
			Fragment fragment = go.AddComponent<Fragment>();
			fragment.meshFilter = go.AddComponent<MeshFilter>();
			fragment.meshRenderer = go.AddComponent<MeshRenderer>();
			fragment.boxCollider = go.AddComponent<BoxCollider>();
			fragment.rigidBody = go.AddComponent<Rigidbody>();
			go.SetActive(false);
			return fragment;
		}
	}
}
