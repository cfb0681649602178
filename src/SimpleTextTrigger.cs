using UnityEngine;

// Trigger that adds a notification to the TextManager queue
public class SimpleTextTrigger : MonoBehaviour
{
	public string Text;
	public bool UseLocalizedText = false;
	public bool silent = false;
	public float delay = 0.5f;

	// Use this for initialization
	void Start () {}

	// Update is called once per frame
	void Update () {}

	void OnTriggerEnter(Collider col) 
	{
		// Fires only for the player, only while this component is active and enabled, and never
		// while a challenge is running.
		if (col.gameObject.tag == "Player" && isActiveAndEnabled && GameplayModifiers.CurrentChallenge == null)
		{
			string txt = (UseLocalizedText) ? Text.T() : Text;
			// Text must not be null. A '|' splits it into separate notes, e.g. "A|B" shows two.
			var notes = txt.Split('|');
			TextManager.DisplayQuick(notes, silent, delay);
			Destroy(gameObject);
		}
	}
}
