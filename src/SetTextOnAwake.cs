using UnityEngine;
using UnityEngine.UI;

public class SetTextOnAwake : MonoBehaviour {
	public string Text = string.Empty;

	// Use this for initialization
	void Awake () {
		GetComponent<Text>().text = Text;
	}
}
