/*
 * When the first Player-tagged collider enters, it passes its message, required knowledge, timeout
 * and delay to TutorialManager.CURRENT, then destroys itself so it fires once.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
	public string RequiredPlayerKnowledge = string.Empty;
	public string Message = string.Empty;
	public float OptionalTimeOut = -1f;
	public float OptionalDelay = -1f;

	private bool counting = true;

	// Use this for initialization
	void Start () {}

	// Update is called once per frame
	void Update () {}

	void OnTriggerEnter(Collider col) 
	{
		if (col.gameObject.tag == "Player")
		{
			TutorialManager.CURRENT.RequestTutorialMessage(Message, RequiredPlayerKnowledge, OptionalTimeOut, OptionalDelay);
			Destroy(gameObject);
		}
	}
}
