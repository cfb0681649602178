/*
 * Calls Launch on the first Update, and wasLaunched stops it running again; Launch only sets that
 * flag.
 */
using UnityEngine;

public class TutorialEnemyCatapult : MonoBehaviour {

	private bool wasLaunched = false;
	
	[SerializeField] private float forwardMultiplier;
	[SerializeField] private float upMultiplier;
	
	// Update is called once per frame
	void Update () {
		if (!wasLaunched) {
			Launch();
		}
	}
	
	private void Launch() {
		wasLaunched = true;
	}
}
