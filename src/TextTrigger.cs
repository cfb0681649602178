using UnityEngine;

/// <summary>
/// Text trigger.
/// </summary>
[AddComponentMenu("SUPERHOT/Other/Text Trigger")]
[RequireComponent(typeof(BoxCollider))]
public class TextTrigger : MonoBehaviour
{
	/// <summary>
	/// The words the trigger will add to the TextManager.
	/// </summary>
	public OverlayWord[] words;
	/// <summary>
	/// The general duration scale.
	/// </summary>
	public float generalDurationScale = 1f;

	private void Awake()
	{
		GetComponent<Collider>().isTrigger = true;
	}
	
	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag != "Player")
		{
			return;
		}
		// Multiplies each word's durationScale in place, e.g. 2 × 1.5 = 3. This happens once
		// because the trigger is destroyed next.
		ScaleDurations(generalDurationScale);
		TextManager.Display(words, null);
		Destroy(gameObject);
	}
	
	private void ScaleDurations(float scale)
	{
		// words must not be null. An empty array scales nothing and displays nothing.
		for (int i = 0; i < words.Length; i++)
		{
			words[i].durationScale *= scale;
		}
	}
}
