/*
 * Once at start, shifts the AudioSource pitch by a uniform random offset between
 * -PitchRandomization and +PitchRandomization.
 */
using UnityEngine;

public class RandomizePitchOnStart : MonoBehaviour
{
    public float PitchRandomization = 0.4f;

    private void Start()
    {
        if (PitchRandomization > 0)
        {
            GetComponent<AudioSource>().pitch += Random.value * PitchRandomization * 2 - PitchRandomization;
        }
    }
}
