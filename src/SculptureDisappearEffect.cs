/*
 * Dissolves an object over a set unscaled time, then destroys it. Play resets the shader values,
 * removes the navmesh obstacle and mesh collider so the object stops blocking, and starts the same
 * effect on children that have this component. Update then waits out the delay, ramps the colour
 * swap and destroys the object at the end.
 */
using UnityEngine;

public class SculptureDisappearEffect : MonoBehaviour
{
    Renderer renderer;
    float elapsedTime;
    bool play;
    float delay;
    float effectTime = 1f;

    /// <summary>
    /// Needs Start to have run first, because the renderer is only fetched there.
    /// </summary>
    public void Play(float effectTime = 1f, float delay = 0f)
    {
        this.play = true;
        this.delay = delay;
        this.effectTime = effectTime;

        renderer.material.SetFloat("_Cutoff", 1f);
        renderer.material.SetFloat("_ColorSwapFlag", 0f);
        renderer.material.SetFloat("_ColorSwap", 0f); 

        GameObject.Destroy(gameObject.GetComponent<NavMeshObstacle>());

        GameObject.Destroy(gameObject.GetComponent<MeshCollider>());
        SculptureDisappearEffect[] sculptureDisappearEffects = gameObject.GetComponentsInChildren<SculptureDisappearEffect>();
        if (sculptureDisappearEffects != null)
        {
            for (int i = 0; i < sculptureDisappearEffects.Length; i++)
            {
                SculptureDisappearEffect e = sculptureDisappearEffects[i];
                // GetComponentsInChildren also returns this component, so it is skipped here to
                // keep Play from calling itself.
                if (e != this)
                {
                    e.Play(effectTime, delay);
                }
            }
        }

    }

    // Use this for initialization
    void Start()
    {
        renderer = gameObject.GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (play && delay <= 0)
        {
            elapsedTime += Time.unscaledDeltaTime;

            if (elapsedTime >= effectTime)
            {
                renderer.material.SetFloat("_Cutoff", 0f);
                renderer.material.SetFloat("_ColorSwap", 1.5f);

                if (gameObject != null) { GameObject.Destroy(gameObject); }
            }
            else
            {
                // With an effect time of 2, an elapsed time of 0.5 gives a colour swap of 0.25.
                renderer.material.SetFloat("_ColorSwap", (elapsedTime ) / (effectTime));
            }
        }
        else
        {
            delay -= Time.unscaledDeltaTime;
        }

    }
}
