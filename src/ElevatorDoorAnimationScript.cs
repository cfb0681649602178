/*
 * Opens an elevator door on a timer. Update counts delay down by scaled frame time. When delay
 * passes zero, it plays the Animation once and destroys ObstacleObject obstacleRemovedDelay
 * seconds later.
 */
using UnityEngine;

public class ElevatorDoorAnimationScript : MonoBehaviour {
	public float delay = 2.0f;
	public float obstacleRemovedDelay = 1.0f;

	public GameObject ObstacleObject;

	public GameObject EnemyToBeActivated;

	private bool opened = false;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(!opened) {
			delay -= Time.deltaTime;

			if(delay < 0) {
				gameObject.GetComponent<Animation>().Play();
				Destroy(ObstacleObject, obstacleRemovedDelay);
				// Without this flag the animation and the Destroy would repeat every frame after
				// the timer runs out.
				opened = true;
			}
		}
	}
}
