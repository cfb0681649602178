using UnityEngine;

/// <summary>
/// A terminal that hands out ObjectToInstantiate (a powerup) where it stands when used, and is
/// empty afterwards until PowerupTerminals gives it a new one.
/// </summary>
public class InstantiatorInteractiveObject : InteractiveObject
{
    public GameObject ObjectToInstantiate;

    public override void Activate()
    {
        if (ObjectToInstantiate != null)
        {
            Instantiate(ObjectToInstantiate, transform.position, transform.rotation);
            ObjectToInstantiate = null;
        }
        Used = true;
    }
}
