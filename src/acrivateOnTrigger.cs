/*
 * Hides the enemy at start and shows it when a Player-tagged collider enters, then disables this
 * trigger so it fires only once.
 */
using UnityEngine;

public class acrivateOnTrigger : MonoBehaviour
{
    public GameObject enemy;
    // Use this for initialization
    void Start()
    {
        enemy.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == (("Player")))
        {
            enemy.SetActive(true);
            gameObject.SetActive(false);
        }

    }
}
