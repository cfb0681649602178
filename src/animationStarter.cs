using UnityEngine;

public class animationStarter : MonoBehaviour
{
  void Start()
  {
  }

  // Update is called once per frame
  void Update()
  {
    // Plays the default clip of the Animation component this object must carry.
    if (Input.GetKeyDown(KeyCode.Equals))
      gameObject.GetComponent<Animation>().Play();
  }
}
