using UnityEngine;

public class MonitorScreenDistributorSwitcher : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Enables only the distributors on this GameObject whose name matches and disables the rest.
    /// If no name matches, all are disabled.
    /// </summary>
    public void SwitchDistributor(string desiredDistributorName, float maxDelay = 0.0f, bool withSound = false)
    {
        MonitorScreenDistributor[] distributors = this.gameObject.GetComponents<MonitorScreenDistributor>();   // getComponEnts ----- ENTS to avoid confusion with just one distributor. ENTS rule!

        foreach (MonitorScreenDistributor msd in distributors)
        {
            if (msd.distributorName == desiredDistributorName)
            {
                msd.MaxDelay = maxDelay;
                msd.enabled = true;
                msd.WithSound = withSound;
            }
            else
                msd.enabled = false;
        }
    }
}
