using UnityEngine;

/// <summary>
/// Plays every ObjectTransformer below this object at once (a set of doors).
/// </summary>
public class ObjectTransformerDistributor : MonoBehaviour
{
    public void Play()
    {
        ObjectTransformer[] transformers = GetComponentsInChildren<ObjectTransformer>();
        for (int i = 0; i < transformers.Length; i++)
        {
            transformers[i].Play();
        }
    }
}
