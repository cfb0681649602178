/*
 * Unity component exposing one SHMimicObject reference as a public field.
 */
using UnityEngine;

public class SHMimicDebug : MonoBehaviour {
	public SHReplays.SHMimicObject MimicObject = null;
}
