using UnityEngine;

//A class to shatter a shatterable manually when a certain key is pressed
[RequireComponent (typeof(Shatterable))]
public class RemoteShatterableDetonator : MonoBehaviour {
  private Shatterable shatterable;

  void Start() {
    shatterable = transform.GetComponent<Shatterable> ();
  } // Start
	
  // Update is called once per frame
  void Update() {
    // Every press of P shatters again. All objects carrying this component react to the same key.
    if (Input.GetKeyDown(KeyCode.P)) {
      shatterable.ShatterExplosion();
    } // if
  }
} // class RemoteShatterableDetonator
