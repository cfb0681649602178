/*
 * A component whose Start and Update are both empty, so it does nothing.
 */
using Rapid.Tools;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerRecorder : MonoBehaviour {

  void Start() {
  }

  private void Update() {
  }
}
