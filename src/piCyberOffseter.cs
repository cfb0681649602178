using UnityEngine;

public class piCyberOffseter : MonoBehaviour {
    public float incrementalTimeOffset = 0.1f;
    // Use this for initialization
    void Awake()
    {
        //find all sequencers
        float offsetAccu = incrementalTimeOffset;
        // This runs in Awake, so the offsets are added before the sequencers' Start reads
        // startTimeOffset. With an increment of 0.1, the found sequencers get 0.2, 0.3, 0.4 and so
        // on, and then this component removes itself.
        var sequencers = this.gameObject.GetComponentsInChildren<piCyberSequencer>();
        for (int i = 0; i < sequencers.Length; i++)
        {
            offsetAccu += incrementalTimeOffset;
            sequencers[i].startTimeOffset += offsetAccu;

        }

        Destroy(this);

    }

    // Update is called once per frame
    void Update()
    {

    }
}
