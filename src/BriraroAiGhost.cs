/*
 * A short-lived marker that registers with the manager on Start, then unregisters and destroys
 * itself once DestroyTime drops below zero.
 */
using UnityEngine;

public class BriraroAiGhost : MonoBehaviour {

  // Use this for initialization
  void Start () {
    BriraroAiManager.CURRENT.RegisterGhost(this);
  }

  public float DestroyTime = 0.2f;
  void Update () {
    DestroyTime -= Time.deltaTime;
    if(DestroyTime < 0) {
      BriraroAiManager.CURRENT.UnregisterGhost(this);
      Destroy(gameObject);
    }
	}
}
