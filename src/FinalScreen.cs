/*
 * Sets up the closing screen: it places the first subtitle and shows two fixed lines of text.
 */
using UnityEngine;

public class FinalScreen : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		TextManager textManager = GameObject.Find("_TextOverlay").GetComponent<TextManager>();
		GameObject mailApp = textManager.transform.Find("Subtitle1").gameObject;
		mailApp.transform.localPosition = Vector3.zero;
		TextManager.SetSubtitle("SUPERHOT Kickstarter - coming in April!", true, true);
		// Subtitle1 is first reset to its local origin, then moved to 0.41 below the world origin.
		TextManager.THIS.Subtitle1.transform.position = new Vector3(0f, -0.41f, 0f);
		TextManager.SetSubtitle2("Visit game.example / @gamestudio on Twitter / gamestudio on Facebook", false);
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
