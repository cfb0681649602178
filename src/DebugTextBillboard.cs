/*
 * Floats a red text label at this object's position showing its rigidbody velocity. Each frame the
 * label turns so that it faces the player.
 */
using UnityEngine;

public class DebugTextBillboard : MonoBehaviour {
    GameObject player;

    Transform t;
    TextMesh text;
    void Start () {
        t = new GameObject().transform;
        t.parent = this.transform;
        t.localPosition = Vector3.zero;
        t.gameObject.name = "debugTextBillboard";

        player = GameObject.FindWithTag("Player");

        text = t.gameObject.AddComponent<TextMesh>();
        text.alignment = TextAlignment.Center;
        text.anchor = TextAnchor.MiddleCenter;
        text.GetComponent<Renderer>().material = TextManager.fonts[0].material;
        text.color = Color.red;
        text.fontSize = 60;
        text.characterSize = 0.02f;
        text.font = TextManager.fonts[0];
    }
	
	void Update () {
        text.text = gameObject.GetComponent<Rigidbody>().velocity.ToString();

        // Aims at the player's position mirrored through the label, so the label's forward axis
        // points straight away from the player.
        t.transform.LookAt(2 * t.transform.position - player.transform.position);
        
    }
}
