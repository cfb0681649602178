using UnityEngine;

public class RainParticleTest : MonoBehaviour
{
  private ParticleSystemRenderer particle;

  [SerializeField]
  private float targetVelocityScale = 0.05f;

  // Use this for initialization
  void Awake()
  {
    particle = gameObject.GetComponent<ParticleSystemRenderer>();
  }

  // Update is called once per frame
  void Update()
  {
    // Moves 20% of the remaining distance each frame toward timeScale × targetVelocityScale. At
    // time scale 1, starting from 0, the first frame gives 0.01. The rate of approach depends on
    // frame rate.
    particle.velocityScale += ((Time.timeScale * targetVelocityScale) - particle.velocityScale) * 0.2f;

    var target = TimeControl.MapRange(Time.timeScale, 0.005f, 0.65f, 0.1f, 0.015f);
  }
}
