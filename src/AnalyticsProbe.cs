using UnityEngine;

/// <summary>
/// Reserved hook for analytics. Nothing here runs yet.
/// </summary>
public class AnalyticsProbe : MonoBehaviour {
    
	// Use this for initialization
	void Start () {

    }

    // Update is called once per frame
	void Update () {
	
	}

    void ReportSystemSpecs()
    {
    }
}
