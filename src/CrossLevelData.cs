using UnityEngine;

/// <summary>
/// Carried across a level load (DontDestroyOnLoad on its "PersistentData" object) to tell the next
/// scene where the player came from.
/// </summary>
public class CrossLevelData : MonoBehaviour
{
    public string PrevoiusLevel;
    public bool ExitedFromIntro;
}
