using UnityEngine;

public class TerminalGodMode : MonoBehaviour {

	public GameObject godModePrefab;

	public int playcount = 5;
	private int counter = 5;
	private float delay = 3f;
	private int shownInstructions;
	private bool subtitleCleared;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// The prompt is queued, so it appears after any subtitles already waiting.
	/// </summary>
	void ShowInstruction(){
		TextManager.AddSubtitleToQueue(LocalizationManager.Instance.GetLocalized("ACTIVATE_GODMODE_INPUT"));
	}
}
